/*
 * Declares a MonoBehaviour component with no fields or behavior of its own.
 */
using Bramero.Foundation.Patch;
using LitJson;
using System.IO.Compression;

class PatchTaskComponent : UnityEngine.MonoBehaviour
{
}
