/*
 * Root protobuf-net message of the game config, holding one GameConfigConstants and five repeated
 * lists of GameConfigUnlock, GameConfigIap, GameConfigLevelInfo, GameConfigRandomGroup and
 * GameConfigFlowerInfo entries as fields 1 to 6. When protobuf-net reads a payload, it sets
 * constants through its setter and appends to each list through its getter. Fields this class does
 * not declare are kept in the extension object, so serializing again writes them back.
 */
using ProtoBuf;
using System;

namespace renrivel
{
 	[ProtoContract(Name = @"GameConfigAll")]
 	[global::System.Serializable]
	public class GameConfigAll : global::ProtoBuf.IExtensible
	{
		private GameConfigConstants _constants;
		/// <summary>
		/// IsRequired makes protobuf-net write field 1 even when it holds a default value;
		/// DataFormat.Default encodes it as a nested, length-prefixed message.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"constants", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public GameConfigConstants constants
		{
			get { return _constants; }
			set { _constants = value; }
		}

		/// <summary>
		/// The list is readonly and created with the object. protobuf-net adds decoded items to the
		/// existing list instead of replacing it, so deserializing into an instance that is already
		/// filled appends to what it holds.
		/// </summary>
		private readonly global::System.Collections.Generic.List<GameConfigUnlock> _unlocks = new global::System.Collections.Generic.List<GameConfigUnlock>();
		[global::ProtoBuf.ProtoMember(2, Name=@"unlocks", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<GameConfigUnlock> unlocks
		{
			get { return _unlocks; }
		}

		private readonly global::System.Collections.Generic.List<GameConfigIap> _iaps = new global::System.Collections.Generic.List<GameConfigIap>();
		[global::ProtoBuf.ProtoMember(3, Name=@"iaps", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<GameConfigIap> iaps
		{
			get { return _iaps; }
		}

		private readonly global::System.Collections.Generic.List<GameConfigLevelInfo> _levelInfos = new global::System.Collections.Generic.List<GameConfigLevelInfo>();
		[global::ProtoBuf.ProtoMember(4, Name=@"levelInfos", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<GameConfigLevelInfo> levelInfos
		{
			get { return _levelInfos; }
		}

		private readonly global::System.Collections.Generic.List<GameConfigRandomGroup> _randomGroups = new global::System.Collections.Generic.List<GameConfigRandomGroup>();
		[global::ProtoBuf.ProtoMember(5, Name=@"randomGroups", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<GameConfigRandomGroup> randomGroups
		{
			get { return _randomGroups; }
		}

		/// <summary>
		/// Field numbers, not member order, identify each list on the wire, so renumbering any of
		/// them breaks reading config data that is already stored.
		/// </summary>
		private readonly global::System.Collections.Generic.List<GameConfigFlowerInfo> _flowerInfos = new global::System.Collections.Generic.List<GameConfigFlowerInfo>();
		[global::ProtoBuf.ProtoMember(6, Name=@"flowerInfos", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<GameConfigFlowerInfo> flowerInfos
		{
			get { return _flowerInfos; }
		}

		/// <summary>
		/// Holds unknown fields; GetExtensionObject creates it only when createIfMissing is true.
		/// </summary>
		private ProtoBuf.IExtension extensionObject;
		ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
