/*
 * One entry of GameConfigAll.flowerInfos: a required count paired with a required weight, both
 * ints written as plain varints. Nothing here checks or normalizes them, so a zero or negative
 * weight is stored as given.
 */
using ProtoBuf;
using System;

namespace renrivel
{
 	[ProtoContract(Name = @"GameConfigFlowerInfo")]
 	[global::System.Serializable]
	public class GameConfigFlowerInfo : global::ProtoBuf.IExtensible
	{
		private int _count;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int count
		{
			get { return _count; }
			set { _count = value; }
		}

		private int _weight;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"weight", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int weight
		{
			get { return _weight; }
			set { _weight = value; }
		}

		private ProtoBuf.IExtension extensionObject;
		ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
