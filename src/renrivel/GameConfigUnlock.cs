/*
 * Defines a protobuf-net contract for one unlockable item record with eleven required fields under
 * tags 1 through 11, and nests two enums that type the subType and unlockType fields. Every
 * property is a plain wrapper over a private field. Tags identify fields in encoded data, so
 * reordering or renumbering them breaks reading data already written. The enum members carry
 * ProtoEnum values equal to their C# values, so each enum is written as its integer. Unknown tags
 * are preserved in extensionObject through IExtensible.
 */
using ProtoBuf;
using System;

namespace renrivel
{
 	[ProtoContract(Name = @"GameConfigUnlock")]
 	[global::System.Serializable]
	public class GameConfigUnlock : global::ProtoBuf.IExtensible
	{
		private int _typeId;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"typeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int typeId
		{
			get { return _typeId; }
			set { _typeId = value; }
		}

		private string _name;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string name
		{
			get { return _name; }
			set { _name = value; }
		}

		private SUBTYPE _subType;
		/// <summary>
		/// The enum is encoded as its underlying integer, for example SKIN as 1.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"subType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public SUBTYPE subType
		{
			get { return _subType; }
			set { _subType = value; }
		}

		private UNLOCKTYPE _unlockType;
		/// <summary>
		/// Paired with unlockRequire, it holds a value from the nested enum, for example IAP as 2
		/// on the wire.
		/// </summary>
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"unlockType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public UNLOCKTYPE unlockType
		{
			get { return _unlockType; }
			set { _unlockType = value; }
		}

		private int _unlockRequire;
		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"unlockRequire", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int unlockRequire
		{
			get { return _unlockRequire; }
			set { _unlockRequire = value; }
		}

		private int _length;
		[global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"length", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int length
		{
			get { return _length; }
			set { _length = value; }
		}

		private int _angular;
		[global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"angular", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int angular
		{
			get { return _angular; }
			set { _angular = value; }
		}

		private string _icon;
		[global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"icon", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string icon
		{
			get { return _icon; }
			set { _icon = value; }
		}

		private string _prefab;
		[global::ProtoBuf.ProtoMember(9, IsRequired = true, Name=@"prefab", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string prefab
		{
			get { return _prefab; }
			set { _prefab = value; }
		}

		private bool _isNormal;
		/// <summary>
		/// Tag 10 encodes the bool as a varint of 0 or 1.
		/// </summary>
		[global::ProtoBuf.ProtoMember(10, IsRequired = true, Name=@"isNormal", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public bool isNormal
		{
			get { return _isNormal; }
			set { _isNormal = value; }
		}

		private string _eventName;
		[global::ProtoBuf.ProtoMember(11, IsRequired = true, Name=@"eventName", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string eventName
		{
			get { return _eventName; }
			set { _eventName = value; }
		}

		private ProtoBuf.IExtension extensionObject;
		ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

		/// <summary>
		/// The ProtoContract name fixes how this nested enum is named in the contract, independent
		/// of the enclosing class.
		/// </summary>
		[global::ProtoBuf.ProtoContract(Name = @"SUBTYPE")]
		public enum SUBTYPE
		{
			
			/// <summary>
			/// Since STICK is 0, a newly constructed record reports STICK until subType is set.
			/// </summary>
			[global::ProtoBuf.ProtoEnum(Name = @"STICK", Value = 0)]
			STICK = 0,
			
			[global::ProtoBuf.ProtoEnum(Name = @"SKIN", Value = 1)]
			SKIN = 1,
			
			[global::ProtoBuf.ProtoEnum(Name = @"DECORATION", Value = 2)]
			DECORATION = 2,
		}
		
		[global::ProtoBuf.ProtoContract(Name = @"UNLOCKTYPE")]
		public enum UNLOCKTYPE
		{
			
			/// <summary>
			/// LEVEL is 0, so it is the unlockType of a record before assignment.
			/// </summary>
			[global::ProtoBuf.ProtoEnum(Name = @"LEVEL", Value = 0)]
			LEVEL = 0,
			
			[global::ProtoBuf.ProtoEnum(Name = @"SCORE", Value = 1)]
			SCORE = 1,
			
			[global::ProtoBuf.ProtoEnum(Name = @"IAP", Value = 2)]
			IAP = 2,

			/// <summary>
			/// The ProtoEnum Value must keep matching the C# value, otherwise written and read
			/// integers disagree.
			/// </summary>
			[global::ProtoBuf.ProtoEnum(Name = @"AD", Value = 3)]
			AD = 3,
		}
	}
}
