/*
 * Defines a protobuf-net contract for one in-app purchase configuration record. Its nine fields
 * are bound to fixed tags 1 through 9, are marked required, and are backed by private fields with
 * plain getters and setters. The serializer matches fields by tag number, so renaming a property
 * leaves encoded data readable, but changing a tag breaks reading of data already written.
 * Implementing IExtensible lets protobuf-net keep fields with unrecognized tags in extensionObject
 * rather than dropping them.
 */
using ProtoBuf;
using System;

namespace renrivel
{
 	[ProtoContract(Name = @"GameConfigIap")]
 	[global::System.Serializable]
	public class GameConfigIap : global::ProtoBuf.IExtensible
	{
		private int _typeId;
		/// <summary>
		/// IsRequired makes protobuf-net write the value even when it equals the default, so a
		/// typeId of 0 still appears on the wire.
		/// </summary>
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

		private string _sku;
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"sku", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string sku
		{
			get { return _sku; }
			set { _sku = value; }
		}

		private string _eventName;
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"eventName", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string eventName
		{
			get { return _eventName; }
			set { _eventName = value; }
		}

		private double _price;
		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"price", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public double price
		{
			get { return _price; }
			set { _price = value; }
		}

		private string _icon;
		[global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"icon", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string icon
		{
			get { return _icon; }
			set { _icon = value; }
		}

		private string _iapPrice;
		[global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"iapPrice", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string iapPrice
		{
			get { return _iapPrice; }
			set { _iapPrice = value; }
		}

		/// <summary>
		/// A bool is encoded as a varint of 0 or 1 under tag 8.
		/// </summary>
		private bool _consumable;
		[global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"consumable", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public bool consumable
		{
			get { return _consumable; }
			set { _consumable = value; }
		}

		private string _iosSku;
		[global::ProtoBuf.ProtoMember(9, IsRequired = true, Name=@"iosSku", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string iosSku
		{
			get { return _iosSku; }
			set { _iosSku = value; }
		}

		private ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// Explicit interface implementation, so the extension store is reached only through
		/// IExtensible. With createIfMissing false, the call can return null when nothing has been
		/// stored.
		/// </summary>
		ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
