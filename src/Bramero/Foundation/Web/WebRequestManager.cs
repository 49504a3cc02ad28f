/*
 * Tracks request contexts by numeric key. One pending context collects request data until
 * PopPendingContext hands it off and replaces it with a fresh one. RegisterRequest then gives it
 * the next key, counting up from 1, and keeps it for FindRequest until RemoveCompletedRequest
 * drops it.
 */
using System;
using System.Collections.Generic;

namespace Bramero.Foundation.Web
{
	public class WebRequestManager
	{
		WebRequestContext pendingRequestContext = new WebRequestContext();
		Dictionary<Int64, WebRequestContext> previousRequests = new Dictionary<Int64, WebRequestContext>();
		Int64 nextKey = 1;

		public WebRequestContext FindRequest(Int64 requestKey)
		{
			WebRequestContext found = null;
			previousRequests.TryGetValue(requestKey, out found);
			// Returns null for a key never registered or already removed.
			return found;
		}

		public void SetRequestData(WebRequestData requestData)
		{
			pendingRequestContext.SetRequestData(requestData);
		}

		public void RemoveCompletedRequest(Int64 requestKey)
		{
			previousRequests.Remove(requestKey);
		}

		public void RegisterRequest(WebRequestContext ctx)
		{
			ctx.RequestKey = nextKey;
			// Keys only grow, so an entry for a completed request never collides with a new one.
			previousRequests.Add(nextKey, ctx);
			nextKey += 1;
		}

		public WebRequestContext PopPendingContext()
		{
			var tmp = pendingRequestContext;
			pendingRequestContext = new WebRequestContext();
			return tmp;
		}
	}
}
