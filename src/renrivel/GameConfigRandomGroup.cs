/*
 * Defines a protobuf-net record pairing two required int fields, typeId under tag 1 and levelId
 * under tag 2. It keeps unknown tags in extensionObject through IExtensible.
 */
using ProtoBuf;
using System;

namespace renrivel
{
 	[ProtoContract(Name = @"GameConfigRandomGroup")]
 	[global::System.Serializable]
	public class GameConfigRandomGroup : global::ProtoBuf.IExtensible
	{
		private int _typeId;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"typeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int typeId
		{
			get { return _typeId; }
			set { _typeId = value; }
		}

		private int _levelId;
		/// <summary>
		/// Because the field is required, it is written even when it is 0.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"levelId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int levelId
		{
			get { return _levelId; }
			set { _levelId = value; }
		}

		private ProtoBuf.IExtension extensionObject;
		ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
