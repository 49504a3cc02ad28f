/*
 * Auth request contract that reports its outcome through separate success and error callbacks.
 */
using System;

namespace Bramero.Foundation.Web
{
    
    public interface IAuthorizer
    {
        void DoAuthRequest(string serverUrl, Action onSuccessCallback, Action onErrorCallback);
    }
}
