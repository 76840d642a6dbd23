/*
 * Defines a protobuf-net contract for one level configuration record with five required int fields
 * under tags 1 through 5. Each field is a private backing field exposed through a plain property.
 * Tags, not property names, identify fields in encoded data, so tag numbers must stay fixed.
 * Unknown tags are kept in extensionObject through IExtensible.
 */
using ProtoBuf;
using System;

namespace renrivel
{
 	[ProtoContract(Name = @"GameConfigLevelInfo")]
 	[global::System.Serializable]
	public class GameConfigLevelInfo : global::ProtoBuf.IExtensible
	{
		private int _level;
		/// <summary>
		/// TwosComplement writes a plain varint, so small positive values stay short but a negative
		/// value takes ten bytes.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int level
		{
			get { return _level; }
			set { _level = value; }
		}

		private int _randomGroup;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"randomGroup", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int randomGroup
		{
			get { return _randomGroup; }
			set { _randomGroup = value; }
		}

		private int _randomGroupB;
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"randomGroupB", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int randomGroupB
		{
			get { return _randomGroupB; }
			set { _randomGroupB = value; }
		}

		private int _scoreBonus;
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"scoreBonus", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int scoreBonus
		{
			get { return _scoreBonus; }
			set { _scoreBonus = value; }
		}

		private int _angular;
		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"angular", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int angular
		{
			get { return _angular; }
			set { _angular = value; }
		}

		/// <summary>
		/// Holds fields read from data whose tags this contract does not declare.
		/// </summary>
		private ProtoBuf.IExtension extensionObject;
		ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
