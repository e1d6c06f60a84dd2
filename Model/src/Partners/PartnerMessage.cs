/*
 * Groups a security token, a user and a subscription request into one data-contract message, each
 * part optional and serialized under its own property name.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Model.Partners;

[Serializable]
[DataContract]
public class PartnerMessage
{
	[DataMember(Name = "SecurityToken")]
	public string? SecurityToken { get; set; }

	[DataMember(Name = "TaltezaUser")]
	public TaltezaUser? TaltezaUser { get; set; }

	[DataMember(Name = "SubscriptionRequest")]
	public SubscriptionRequest? SubscriptionRequest { get; set; }
}
