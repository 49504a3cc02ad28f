/*
 * Maps a Unity runtime platform to a PatchPlatform value.
 */
using UnityEngine;

namespace Bramero.Foundation.Patch
{
    public static class PatchPlatformHelper
    {
        public static PatchPlatform GetPatchPlatform(RuntimePlatform platform)
        {
            switch (platform)
            {
                // Only iPhone maps to iOS; the listed desktop and editor platforms, and every
                // other one, return Android.
                case RuntimePlatform.IPhonePlayer:
                    return PatchPlatform.iOS;
                case RuntimePlatform.OSXEditor:
                case RuntimePlatform.OSXPlayer:
                case RuntimePlatform.WindowsPlayer:
                case RuntimePlatform.WindowsEditor:
                    return PatchPlatform.Android;
                default:
                    return PatchPlatform.Android;
            }
        }
    }
}
