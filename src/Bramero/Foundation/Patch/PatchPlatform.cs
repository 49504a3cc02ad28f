/*
 * Target platforms for patching; NotSpecified is the default zero value.
 */
namespace Bramero.Foundation.Patch
{
    public enum PatchPlatform
    {
        NotSpecified,
        Android,
        iOS,
    }
}
