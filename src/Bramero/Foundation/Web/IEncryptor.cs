/*
 * String-to-string encryption contract with a matching decrypt operation.
 */
namespace Bramero.Foundation.Web
{
    public interface IEncryptor
    {
        string EncryptString(string src);
        string DecryptString(string src);
    }
}
