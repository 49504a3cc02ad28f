/*
 * Categories of web request failure; NetworkError is the default zero.
 */
namespace Bramero.Foundation.Web
{
    public enum WebErrorReason
    {
        NetworkError,
        NotAuthorized,
        InvalidData,
        BadRequest,
    }
}
