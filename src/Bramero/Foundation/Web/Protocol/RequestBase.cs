/*
 * Base types for request and response payloads, plus the error body that JsonFx reads under the
 * "ErrorCode" and "ErrorMessage" names.
 */
using Pathfinding.Serialization.JsonFx;

namespace Bramero.Foundation.Web.Protocol
{
	public class RequestBase
	{
	}
	public class ResponseBase
	{
	}
	public class JsonErrorResponse : ResponseBase
	{
		[JsonName("ErrorCode")]
		public string ErrorCode { get; set; }
		[JsonName("ErrorMessage")]
		public string ErrorMessage { get; set; }
	}
}
