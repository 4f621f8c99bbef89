using System.Runtime.CompilerServices;
using System.Xml;
using System;
using System.Xml.Serialization;
namespace IXVEVO.Mobile.Cubic.Billing
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234"), System.SerializableAttribute(), System.Xml.Serialization.XmlTypeAttribute(Namespace="https://proxyapi.maxroam.com")]
	public enum BalanceTypeEnum
	{
		
		/// <remarks/>
		Unknown,
		
		/// <remarks/>
		CashBalance,
		
		/// <remarks/>
		PromotionalData,
		
		/// <remarks/>
		PromotionalMinutes,
		
		/// <remarks/>
		PromotionalSMS,
		
		/// <remarks/>
		DidCashBalance,
		
		/// <remarks/>
		MobeeData,
		
		/// <remarks/>
		PromotionalDataUK,
		
		/// <remarks/>
		GoogZ1Quota,
		
		/// <remarks/>
		GoogZ2Quota,
		
		/// <remarks/>
		GoogZ3Quota,
		
		/// <remarks/>
		WiFi,
		
		/// <remarks/>
		AirtimeUSA,
		
		/// <remarks/>
		DataUSA,
		
		/// <remarks/>
		HoustonBEquota,
		
		/// <remarks/>
		HoustonUKquota,
		
		/// <remarks/>
		HoustonNLquota,
		
		/// <remarks/>
		HoustonFearlessquota,
		
		/// <remarks/>
		HoustonIEquota,
		
		/// <remarks/>
		HoustonRoWquota,
	}
}
