/*
 * Groups recording metadata entries in an int-keyed dictionary, exposed through the IAVRecording
 * interface.
 */
using System;
using System.Collections.Generic;

using Common.AV;
using Common;

namespace Model
{
	[System.Runtime.Serialization.DataContract]
	[Serializable()]
	public class Recording:ModelBase, IAVRecording
	{
		public System.Collections.Generic.Dictionary<int, IRecMetaData> Files { get; set; }
	}
}
