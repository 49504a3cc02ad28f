/*
 * Callback signature carrying a key plus the previous and new values.
 */
namespace Bramero.Foundation
{
    public delegate void OnPropertyChangedCallback <T>(string key, T prevValue, T newValue);
}
