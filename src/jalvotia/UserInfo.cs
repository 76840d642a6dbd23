/*
 * Defines the player save record as a protobuf-net contract that is also marked Serializable. Each
 * optional scalar keeps a nullable backing field so that "never set" can be told apart from a
 * stored zero. The public property reads a fallback when the field is unset, the matching
 * Specified flag reports or toggles whether it is set, and the ShouldSerialize and Reset methods
 * follow the naming pattern that protobuf-net looks for, so unset fields are left out of the
 * output. Repeated fields are read-only lists filled in place. Fields whose tags this type does
 * not know are kept in extensionObject through IExtensible.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

using System.ComponentModel;
using ProtoBuf;
#pragma warning disable 1591, 0612, 0618, 3021
namespace jalvotia
{
    /// <summary>
    /// 玩家存档
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"UserInfo")]
    [global::System.Serializable]
    public class UserInfo : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// A parameterless constructor lets serializers create an empty record before filling it;
        /// the lists are created by field initializers, so they start empty, not null.
        /// </summary>
        public UserInfo() {}
        
        /// <summary>
        /// Null means never set; the setter always stores a value, so even assigning 0 makes the
        /// field set and written.
        /// </summary>
        private long? _Score;
        /// <summary>
        /// Tag 1 identifies the field on the wire; with TwosComplement a negative score is encoded
        /// as a ten-byte varint.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long Score
        {
            // An unset Score reads as 0, the same as a stored 0, so use ScoreSpecified to tell
            // them apart.
            get { return _Score ?? default(long); }
            set { _Score = value; }
        }
        /// <summary>
        /// XmlIgnore and Browsable(false) keep this switch out of XML output and property grids,
        /// since it controls the data rather than carrying it.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool ScoreSpecified
        {
            get { return _Score != null; }
            // Acts only when the requested state differs from the current one. Setting true on an
            // unset field stores the current getter value, 0, so the field then gets written.
            // Setting false on a set field clears it to null. Assignments that match the current
            // state do nothing, so setting true twice does not overwrite the value.
            set { if (value == (_Score == null)) _Score = value ? this.Score : (long?)null; }
        }
        /// <summary>
        /// Private is enough, since the method is found by reflection; when it returns false, Score
        /// is left out of the output.
        /// </summary>
        private bool ShouldSerializeScore() { return ScoreSpecified; }
        /// <summary>
        /// Returns Score to the unset state, the same as setting ScoreSpecified to false.
        /// </summary>
        private void ResetScore() { ScoreSpecified = false; }
        

        private bool? _HasRelive;
        /// <summary>
        /// With the Default format a bool is written as a single varint, 0 or 1, under tag 2.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"HasRelive", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool HasRelive
        {
            // An unset HasRelive reads as false, just as an explicit false does.
            get { return _HasRelive ?? default(bool); }
            set { _HasRelive = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool HasReliveSpecified
        {
            get { return _HasRelive != null; }
            set { if (value == (_HasRelive == null)) _HasRelive = value ? this.HasRelive : (bool?)null; }
        }
        private bool ShouldSerializeHasRelive() { return HasReliveSpecified; }
        private void ResetHasRelive() { HasReliveSpecified = false; }
        

        private uint? _Exp;
        /// <summary>
        /// For an unsigned field, TwosComplement is a plain varint, so even the largest uint takes
        /// at most five bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"Exp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Exp
        {
            get { return _Exp ?? default(uint); }
            set { _Exp = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool ExpSpecified
        {
            get { return _Exp != null; }
            set { if (value == (_Exp == null)) _Exp = value ? this.Exp : (uint?)null; }
        }
        private bool ShouldSerializeExp() { return ExpSpecified; }
        private void ResetExp() { ExpSpecified = false; }
        

        private long? _HighestScore;
        /// <summary>
        /// Tag 4 is kept separately from Score; nothing here keeps the two values in step.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"HighestScore", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long HighestScore
        {
            get { return _HighestScore ?? default(long); }
            set { _HighestScore = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool HighestScoreSpecified
        {
            get { return _HighestScore != null; }
            set { if (value == (_HighestScore == null)) _HighestScore = value ? this.HighestScore : (long?)null; }
        }
        private bool ShouldSerializeHighestScore() { return HighestScoreSpecified; }
        private void ResetHighestScore() { HighestScoreSpecified = false; }
        

        private int? _LowScoreRound;
        /// <summary>
        /// An int under tag 5; a negative value would also take ten bytes on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"LowScoreRound", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int LowScoreRound
        {
            get { return _LowScoreRound ?? default(int); }
            set { _LowScoreRound = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool LowScoreRoundSpecified
        {
            get { return _LowScoreRound != null; }
            set { if (value == (_LowScoreRound == null)) _LowScoreRound = value ? this.LowScoreRound : (int?)null; }
        }
        private bool ShouldSerializeLowScoreRound() { return LowScoreRoundSpecified; }
        private void ResetLowScoreRound() { LowScoreRoundSpecified = false; }
        

        private int? _Skin;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"Skin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Skin
        {
            // Unset reads as 1, not 0. For example, setting SkinSpecified to true on a fresh
            // record stores 1, and that 1 is then written. Changing this fallback changes what
            // older records without the field read as.
            get { return _Skin ?? 1; }
            set { _Skin = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool SkinSpecified
        {
            get { return _Skin != null; }
            set { if (value == (_Skin == null)) _Skin = value ? this.Skin : (int?)null; }
        }
        private bool ShouldSerializeSkin() { return SkinSpecified; }
        private void ResetSkin() { SkinSpecified = false; }
        

        private int? _NowRanGroupId;
        /// <summary>
        /// Tag 7; it reads as 0 until it is set.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"NowRanGroupId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int NowRanGroupId
        {
            get { return _NowRanGroupId ?? default(int); }
            set { _NowRanGroupId = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool NowRanGroupIdSpecified
        {
            get { return _NowRanGroupId != null; }
            set { if (value == (_NowRanGroupId == null)) _NowRanGroupId = value ? this.NowRanGroupId : (int?)null; }
        }
        private bool ShouldSerializeNowRanGroupId() { return NowRanGroupIdSpecified; }
        private void ResetNowRanGroupId() { NowRanGroupIdSpecified = false; }
        

        /// <summary>
        /// Readonly, so the list instance is never replaced: deserialization and callers add into
        /// this same list, and Clear() empties it. Repeated fields have no Specified flag; an empty
        /// list writes nothing and reads back empty.
        /// </summary>
        private readonly global::System.Collections.Generic.List<int> _NowGroupLevelIds = new global::System.Collections.Generic.List<int>();
        /// <summary>
        /// IsPacked is not set, so each element is written under its own tag 8.
        /// </summary>
        [global::ProtoBuf.ProtoMember(8, Name=@"NowGroupLevelIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> NowGroupLevelIds
        {
            get { return _NowGroupLevelIds; }
        }
        

        private int? _Lives;
        /// <summary>
        /// Tag 9 is the last of the low numbers; the next field uses 110. Tags only need to be
        /// unique, but existing ones must keep their numbers, or older saves would be misread.
        /// </summary>
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"Lives", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Lives
        {
            get { return _Lives ?? default(int); }
            set { _Lives = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool LivesSpecified
        {
            get { return _Lives != null; }
            set { if (value == (_Lives == null)) _Lives = value ? this.Lives : (int?)null; }
        }
        private bool ShouldSerializeLives() { return LivesSpecified; }
        private void ResetLives() { LivesSpecified = false; }
        

        private int? _CurrentStick;
        /// <summary>
        /// Tag 110; it reads as 0 when unset.
        /// </summary>
        [global::ProtoBuf.ProtoMember(110, IsRequired = false, Name=@"CurrentStick", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int CurrentStick
        {
            get { return _CurrentStick ?? default(int); }
            set { _CurrentStick = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool CurrentStickSpecified
        {
            get { return _CurrentStick != null; }
            set { if (value == (_CurrentStick == null)) _CurrentStick = value ? this.CurrentStick : (int?)null; }
        }
        private bool ShouldSerializeCurrentStick() { return CurrentStickSpecified; }
        private void ResetCurrentStick() { CurrentStickSpecified = false; }
        

        /// <summary>
        /// Nothing here removes duplicates, so adding the same id twice stores it twice; order is
        /// kept as added.
        /// </summary>
        private readonly global::System.Collections.Generic.List<int> _UnlockedSticks = new global::System.Collections.Generic.List<int>();
        [global::ProtoBuf.ProtoMember(111, Name=@"UnlockedSticks", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> UnlockedSticks
        {
            get { return _UnlockedSticks; }
        }
        

        private readonly global::System.Collections.Generic.List<int> _PurchasedItems = new global::System.Collections.Generic.List<int>();
        /// <summary>
        /// Tag 120, written with one tag per element like the other lists.
        /// </summary>
        [global::ProtoBuf.ProtoMember(120, Name=@"PurchasedItems", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> PurchasedItems
        {
            get { return _PurchasedItems; }
        }
        

        private int? _CurrentSkin;
        [global::ProtoBuf.ProtoMember(130, IsRequired = false, Name=@"CurrentSkin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int CurrentSkin
        {
            // Unset reads as 1000; setting CurrentSkinSpecified to true on a fresh record stores
            // 1000 and makes it written.
            get { return _CurrentSkin ?? 1000; }
            set { _CurrentSkin = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool CurrentSkinSpecified
        {
            get { return _CurrentSkin != null; }
            set { if (value == (_CurrentSkin == null)) _CurrentSkin = value ? this.CurrentSkin : (int?)null; }
        }
        private bool ShouldSerializeCurrentSkin() { return CurrentSkinSpecified; }
        private void ResetCurrentSkin() { CurrentSkinSpecified = false; }
        

        private int? _CurrentDeco;
        [global::ProtoBuf.ProtoMember(140, IsRequired = false, Name=@"CurrentDeco", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int CurrentDeco
        {
            // Unset reads as 2000, so a fresh record reports 2000 without saving it until it is
            // set.
            get { return _CurrentDeco ?? 2000; }
            set { _CurrentDeco = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool CurrentDecoSpecified
        {
            get { return _CurrentDeco != null; }
            set { if (value == (_CurrentDeco == null)) _CurrentDeco = value ? this.CurrentDeco : (int?)null; }
        }
        private bool ShouldSerializeCurrentDeco() { return CurrentDecoSpecified; }
        private void ResetCurrentDeco() { CurrentDecoSpecified = false; }
        
        /// <summary>
        /// Holds any incoming fields whose tags match none above, so they survive a
        /// read-then-write; it stays null until it is needed.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// The explicit interface member hands off to Extensible, which creates the store on demand
        /// when createIfMissing is true.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
}
#pragma warning restore 1591, 0612, 0618, 3021
