/*
 * Pairs a protocol number, fixed at construction, with a request payload and optional extra
 * values.
 */
using System.Collections.Generic;
using Bramero.Foundation.Web.Protocol;

namespace Bramero.Foundation.Web
{
	public class WebRequestData
	{
		private int protocol;
		public int Protocol { get { return protocol; } }

		public RequestBase Request { get; set; }
		public Dictionary<string, object> Extra { get; set; }

		public WebRequestData(int protocol)
		{
			this.protocol = protocol;
		}

		public bool GetExtraData(string key, out object data)
		{
			// Returns false with null data when Extra is unset or lacks the key.
			data = null;
			return Extra != null && Extra.TryGetValue(key, out data);
		}
	}
}
