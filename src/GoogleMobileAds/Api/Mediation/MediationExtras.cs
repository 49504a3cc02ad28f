/*
 * Abstract base for mediation settings: a string-to-string Extras map, started empty by the
 * constructor and replaceable only by subclasses, plus Android and iOS builder class names each
 * subclass must supply.
 */
using System.Collections.Generic;

namespace GoogleMobileAds.Api.Mediation
{
	public abstract class MediationExtras
	{
		public Dictionary<string, string> Extras { get; protected set; }
		
		public abstract string AndroidMediationExtraBuilderClassName { get; }
		
		public abstract string IOSMediationExtraBuilderClassName { get; }

		public MediationExtras() => Extras = new Dictionary<string, string>();
	}
}
