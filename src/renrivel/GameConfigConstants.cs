/*
 * Scalar constants of the game config, carried as field 1 of GameConfigAll: three FEVER_TRIGGER
 * strings, two doubles and two ints. Every field is marked IsRequired, so protobuf-net writes all
 * seven even when a value equals its type's default, such as 0 or 0.0. The class only stores
 * values, with no parsing, range check or validation on get or set.
 */
using ProtoBuf;
using System;

namespace renrivel
{
 	[ProtoContract(Name = @"GameConfigConstants")]
 	[global::System.Serializable]
	public class GameConfigConstants : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// The trigger is kept as raw text exactly as decoded; any meaning given to its contents
		/// lies outside this class.
		/// </summary>
		private string _FEVER_TRIGGER_1;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"FEVER_TRIGGER_1", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string FEVER_TRIGGER_1
		{
			get { return _FEVER_TRIGGER_1; }
			set { _FEVER_TRIGGER_1 = value; }
		}

		private string _FEVER_TRIGGER_2;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"FEVER_TRIGGER_2", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string FEVER_TRIGGER_2
		{
			get { return _FEVER_TRIGGER_2; }
			set { _FEVER_TRIGGER_2 = value; }
		}

		private string _FEVER_TRIGGER_3;
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"FEVER_TRIGGER_3", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string FEVER_TRIGGER_3
		{
			get { return _FEVER_TRIGGER_3; }
			set { _FEVER_TRIGGER_3 = value; }
		}

		private double _FLOWER_RADIUS;
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"FLOWER_RADIUS", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public double FLOWER_RADIUS
		{
			get { return _FLOWER_RADIUS; }
			set { _FLOWER_RADIUS = value; }
		}

		private double _RELIVE_DELAY;
		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"RELIVE_DELAY", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public double RELIVE_DELAY
		{
			get { return _RELIVE_DELAY; }
			set { _RELIVE_DELAY = value; }
		}

		private int _INTER_MIN_TIME;
		/// <summary>
		/// TwosComplement writes the int as a plain varint. A small positive value such as 30 takes
		/// one byte, while any negative value takes ten bytes on the wire.
		/// </summary>
		[global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"INTER_MIN_TIME", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int INTER_MIN_TIME
		{
			get { return _INTER_MIN_TIME; }
			set { _INTER_MIN_TIME = value; }
		}

		private int _INTER_INTERVALS;
		[global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"INTER_INTERVALS", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int INTER_INTERVALS
		{
			get { return _INTER_INTERVALS; }
			set { _INTER_INTERVALS = value; }
		}

		/// <summary>
		/// Keeps fields unknown to this class so they are written back when the object is
		/// serialized again.
		/// </summary>
		private ProtoBuf.IExtension extensionObject;
		ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
