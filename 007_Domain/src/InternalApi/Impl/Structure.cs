/*
 * Encodes and decodes two protocol buffer messages: a node of a structure (index, child list,
 * phase, owner, node and parent types, codes, bet sizes, creator text) and a tree holding an
 * ordered list of such nodes plus an optional range-tree pair. Writing runs WriteTo →
 * WriteRawMessage → InternalWriteTo, which emits each non-default field in field-number order;
 * CalculateSize applies the same conditions, so the length prefix written for a nested node
 * matches its bytes. Reading runs Parser or MergeFrom(CodedInputStream) → InternalMergeFrom, which
 * dispatches on wire tags and keeps unrecognised tags in _unknownFields so they are written back
 * out. The tree reads each nested node through StructureNodeDto.Parser. In the node, Owner is the
 * one scalar field with tracked presence, kept in bit 0 of _hasBits0.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Domain.InternalApi.Impl {

  /// <summary>
  /// Узел структуры (представление Convert<LeafNode>() в msgpack)
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public sealed partial class StructureNodeDto : pb::IMessage<StructureNodeDto>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser whose factory makes an empty node; Parser.ParseFrom creates one and then fills
    /// it through InternalMergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<StructureNodeDto> _parser = new pb::MessageParser<StructureNodeDto>(() => new StructureNodeDto());
    /// <summary>
    /// Holds fields read from input whose tags this message does not know. It stays null until the
    /// first such field arrives, and it is written back after the known fields.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Presence bits for fields that track whether they were set; only bit 0 (Owner) is used here.
    /// Clearing it makes Owner report its default again.
    /// </summary>
    private int _hasBits0;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<StructureNodeDto> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Position of this message in the reflection descriptor's message list. The index must agree
      // with the descriptor's order, or reflection and JSON output would describe the wrong
      // message.
      get { return global::Domain.InternalApi.Impl.DomainReflection.Descriptor.MessageTypes[34]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public StructureNodeDto() {
      // Partial hook; it does nothing unless another part of this partial class implements it. The
      // copy constructor also runs it through this().
      OnConstruction();
    }

    partial void OnConstruction();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public StructureNodeDto(StructureNodeDto other) : this() {
      // Presence bits are copied along with owner_, so a clone reports HasOwner exactly as the
      // source does.
      _hasBits0 = other._hasBits0;
      index_ = other.index_;
      // Repeated fields are cloned into new lists, so adding to the clone's Children or Bets
      // leaves the source unchanged; strings can be shared because they are immutable.
      children_ = other.children_.Clone();
      phase_ = other.phase_;
      owner_ = other.owner_;
      type_ = other.type_;
      parentType_ = other.parentType_;
      code_ = other.code_;
      actionCode_ = other.actionCode_;
      bets_ = other.bets_.Clone();
      createdWith_ = other.createdWith_;
      // A null set stays null; otherwise the unknown fields are copied so the two instances do not
      // share that set.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public StructureNodeDto Clone() {
      // Returns a separate copy made by the copy constructor; editing its lists does not touch
      // this instance.
      return new StructureNodeDto(this);
    }

    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public const int IndexFieldNumber = 1;
    /// <summary>
    /// Field 1, varint-encoded; zero counts as unset and is never written. A negative value still
    /// serialises, but as a ten-byte varint.
    /// </summary>
    private int index_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int Index {
      get { return index_; }
      set {
        index_ = value;
      }
    }

    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public const int ChildrenFieldNumber = 2;
    /// <summary>
    /// Tag 18 is field 2 with wire type 2 (length-delimited), so the codec writes all children as
    /// one packed block.
    /// </summary>
    private static readonly pb::FieldCodec<int> _repeated_children_codec
        = pb::FieldCodec.ForInt32(18);
    /// <summary>
    /// Read-only reference, so Children always returns the same list; callers change it with Add or
    /// Clear instead of replacing it.
    /// </summary>
    private readonly pbc::RepeatedField<int> children_ = new pbc::RepeatedField<int>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<int> Children {
      get { return children_; }
    }

    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public const int PhaseFieldNumber = 3;
    /// <summary>
    /// Default is Preflop, and that value counts as unset: it is neither written nor hashed, and
    /// MergeFrom cannot copy it over another value.
    /// </summary>
    private global::Domain.InternalApi.Impl.PhaseDto phase_ = global::Domain.InternalApi.Impl.PhaseDto.Preflop;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Domain.InternalApi.Impl.PhaseDto Phase {
      get { return phase_; }
      set {
        phase_ = value;
      }
    }

    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public const int OwnerFieldNumber = 4;
    /// <summary>
    /// Value Owner reports when bit 0 of _hasBits0 is clear. This can differ from owner_'s own
    /// initial value, which is why the getter checks the bit and does not return owner_ directly.
    /// </summary>
    private static readonly global::Domain.InternalApi.Impl.OwnerDto OwnerDefaultValue = global::Domain.InternalApi.Impl.OwnerDto.Ip;

    /// <summary>
    /// Meaningful only while bit 0 of _hasBits0 is set; ClearOwner leaves the old value here, but
    /// the getter hides it.
    /// </summary>
    private global::Domain.InternalApi.Impl.OwnerDto owner_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Domain.InternalApi.Impl.OwnerDto Owner {
      // Presence decides the result: after ClearOwner the getter returns OwnerDefaultValue even
      // though owner_ still holds the last assigned value.
      get { if ((_hasBits0 & 1) != 0) { return owner_; } else { return OwnerDefaultValue; } }
      set {
        // Any assignment, including one equal to the default, marks the field present, so it is
        // then written and copied by MergeFrom.
        _hasBits0 |= 1;
        owner_ = value;
      }
    }
    /// <summary>Gets whether the "owner" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasOwner {
      // True after any set of Owner or after Owner is read from input; false on a new instance and
      // after ClearOwner.
      get { return (_hasBits0 & 1) != 0; }
    }
    /// <summary>Clears the value of the "owner" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearOwner() {
      // Only the presence bit is cleared; owner_ keeps its old value, which stays hidden until
      // Owner is set again.
      _hasBits0 &= ~1;
    }

    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public const int TypeFieldNumber = 5;
    /// <summary>
    /// Zero is the default for field 5, so a node whose type is Zero writes no bytes for this
    /// field.
    /// </summary>
    private global::Domain.InternalApi.Impl.StructureTypeDto type_ = global::Domain.InternalApi.Impl.StructureTypeDto.Zero;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Domain.InternalApi.Impl.StructureTypeDto Type {
      get { return type_; }
      set {
        type_ = value;
      }
    }

    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public const int ParentTypeFieldNumber = 6;
    /// <summary>
    /// Field 6 follows the same rule as Type: Zero is treated as unset for writing, hashing and
    /// merging.
    /// </summary>
    private global::Domain.InternalApi.Impl.StructureTypeDto parentType_ = global::Domain.InternalApi.Impl.StructureTypeDto.Zero;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Domain.InternalApi.Impl.StructureTypeDto ParentType {
      get { return parentType_; }
      set {
        parentType_ = value;
      }
    }

    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public const int CodeFieldNumber = 7;
    /// <summary>
    /// Starts empty rather than null; an empty string counts as unset and is skipped on write.
    /// </summary>
    private string code_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Code {
      get { return code_; }
      set {
        // A null assignment throws ArgumentNullException, so Code is never null and the Length
        // checks elsewhere are valid; the same holds for ActionCode and CreatedWith.
        code_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public const int ActionCodeFieldNumber = 8;
    private string actionCode_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ActionCode {
      get { return actionCode_; }
      set {
        actionCode_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public const int BetsFieldNumber = 9;
    /// <summary>
    /// Tag 74 is field 9 with wire type 2, so bets are written packed as eight-byte doubles; three
    /// bets take 1 tag byte + 1 length byte + 24 bytes = 26 bytes.
    /// </summary>
    private static readonly pb::FieldCodec<double> _repeated_bets_codec
        = pb::FieldCodec.ForDouble(74);
    /// <summary>
    /// Like Children, this list is fixed for the instance's lifetime and is changed only in place.
    /// </summary>
    private readonly pbc::RepeatedField<double> bets_ = new pbc::RepeatedField<double>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<double> Bets {
      get { return bets_; }
    }

    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public const int CreatedWithFieldNumber = 10;
    private string createdWith_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string CreatedWith {
      get { return createdWith_; }
      set {
        createdWith_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // A null argument or an object of another type becomes null after the cast, so this returns
      // false.
      return Equals(other as StructureNodeDto);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(StructureNodeDto other) {
      // Null compares unequal; the same reference compares equal without checking any field.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Fields are compared in field order and the first difference returns false.
      if (Index != other.Index) return false;
      // RepeatedField equality compares the lists element by element in order, so the same
      // children in another order count as different.
      if(!children_.Equals(other.children_)) return false;
      if (Phase != other.Phase) return false;
      // Compares through the getter, so an unset Owner is compared as OwnerDefaultValue.
      if (Owner != other.Owner) return false;
      if (Type != other.Type) return false;
      if (ParentType != other.ParentType) return false;
      if (Code != other.Code) return false;
      if (ActionCode != other.ActionCode) return false;
      if(!bets_.Equals(other.bets_)) return false;
      if (CreatedWith != other.CreatedWith) return false;
      // Unknown fields take part in equality as well, so two nodes that differ only in
      // unrecognised data are not equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Each non-default field is folded in with XOR, so a field left at its default adds nothing
      // to the hash.
      int hash = 1;
      if (Index != 0) hash ^= Index.GetHashCode();
      hash ^= children_.GetHashCode();
      // Phase goes into the hash only when it differs from Preflop, the same test InternalWriteTo
      // uses.
      if (Phase != global::Domain.InternalApi.Impl.PhaseDto.Preflop) hash ^= Phase.GetHashCode();
      // For Owner the test is presence rather than the value, matching how it is written.
      if (HasOwner) hash ^= Owner.GetHashCode();
      if (Type != global::Domain.InternalApi.Impl.StructureTypeDto.Zero) hash ^= Type.GetHashCode();
      if (ParentType != global::Domain.InternalApi.Impl.StructureTypeDto.Zero) hash ^= ParentType.GetHashCode();
      // Non-empty strings only; an empty Code leaves the hash unchanged.
      if (Code.Length != 0) hash ^= Code.GetHashCode();
      if (ActionCode.Length != 0) hash ^= ActionCode.GetHashCode();
      hash ^= bets_.GetHashCode();
      if (CreatedWith.Length != 0) hash ^= CreatedWith.GetHashCode();
      // Null means no unknown fields were ever read or merged.
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces JSON text for logs and debugging, not an encoding to read back.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage calls InternalWriteTo below through the IBufferMessage interface.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Tag 8 is field 1 with varint wire type; Index 5 writes two bytes, 08 05.
      if (Index != 0) {
        output.WriteRawTag(8);
        output.WriteInt32(Index);
      }
      // An empty Children list writes nothing; otherwise it writes tag 18, the byte length, and
      // the packed values.
      children_.WriteTo(ref output, _repeated_children_codec);
      if (Phase != global::Domain.InternalApi.Impl.PhaseDto.Preflop) {
        output.WriteRawTag(24);
        output.WriteEnum((int) Phase);
      }
      // Presence, not value, decides whether Owner is written, so an explicitly set default value
      // still goes out under tag 32.
      if (HasOwner) {
        output.WriteRawTag(32);
        output.WriteEnum((int) Owner);
      }
      if (Type != global::Domain.InternalApi.Impl.StructureTypeDto.Zero) {
        output.WriteRawTag(40);
        output.WriteEnum((int) Type);
      }
      if (ParentType != global::Domain.InternalApi.Impl.StructureTypeDto.Zero) {
        output.WriteRawTag(48);
        output.WriteEnum((int) ParentType);
      }
      if (Code.Length != 0) {
        output.WriteRawTag(58);
        output.WriteString(Code);
      }
      if (ActionCode.Length != 0) {
        output.WriteRawTag(66);
        output.WriteString(ActionCode);
      }
      // Bets go between ActionCode (field 8) and CreatedWith (field 10) to keep the output in
      // field-number order.
      bets_.WriteTo(ref output, _repeated_bets_codec);
      if (CreatedWith.Length != 0) {
        output.WriteRawTag(82);
        output.WriteString(CreatedWith);
      }
      // Unknown fields are written last, as they were read, so data from fields this message does
      // not know passes through unchanged.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Each branch must match the corresponding condition in InternalWriteTo, or the length
      // prefix of a nested node would not match the bytes actually written.
      int size = 0;
      if (Index != 0) {
        // One byte for the tag, because every field number here is below 16, plus the varint size:
        // Index 300 needs 2 bytes, giving 3.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Index);
      }
      // The codec counts the tag, the length prefix and the packed values, and gives 0 for an
      // empty list.
      size += children_.CalculateSize(_repeated_children_codec);
      if (Phase != global::Domain.InternalApi.Impl.PhaseDto.Preflop) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Phase);
      }
      if (HasOwner) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Owner);
      }
      if (Type != global::Domain.InternalApi.Impl.StructureTypeDto.Zero) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Type);
      }
      if (ParentType != global::Domain.InternalApi.Impl.StructureTypeDto.Zero) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) ParentType);
      }
      if (Code.Length != 0) {
        // Tag, length varint and UTF-8 bytes: Code "ab" gives 1 + 1 + 2 = 4.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Code);
      }
      if (ActionCode.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ActionCode);
      }
      // Packed doubles add eight bytes per entry plus tag and length, and nothing when the list is
      // empty.
      size += bets_.CalculateSize(_repeated_bets_codec);
      if (CreatedWith.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(CreatedWith);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(StructureNodeDto other) {
      // Merging null is a no-op rather than an error.
      if (other == null) {
        return;
      }
      // Scalars are copied only when other holds a non-default value, so a merge can never reset a
      // field here to 0, Preflop, Zero or the empty string.
      if (other.Index != 0) {
        Index = other.Index;
      }
      // Repeated fields are appended, not replaced: merging children [4,5] into [1,2] gives
      // [1,2,4,5].
      children_.Add(other.children_);
      if (other.Phase != global::Domain.InternalApi.Impl.PhaseDto.Preflop) {
        Phase = other.Phase;
      }
      // Owner is copied whenever other has it set, even when its value equals the default, and
      // this node then reports it as set.
      if (other.HasOwner) {
        Owner = other.Owner;
      }
      if (other.Type != global::Domain.InternalApi.Impl.StructureTypeDto.Zero) {
        Type = other.Type;
      }
      if (other.ParentType != global::Domain.InternalApi.Impl.StructureTypeDto.Zero) {
        ParentType = other.ParentType;
      }
      if (other.Code.Length != 0) {
        Code = other.Code;
      }
      if (other.ActionCode.Length != 0) {
        ActionCode = other.ActionCode;
      }
      // Bets accumulate the same way as Children, keeping this node's entries first.
      bets_.Add(other.bets_);
      if (other.CreatedWith.Length != 0) {
        CreatedWith = other.CreatedWith;
      }
      // Unknown fields from both sides are combined; this stays null when both are null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Reads the whole remaining input into this instance through InternalMergeFrom; fields
      // already set are overwritten or appended to, not cleared first.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // A tag of 0 means the end of the input or of the current nested message's bytes, which ends
      // the loop.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Unrecognised tags are stored rather than skipped, so they survive to the next
            // WriteTo.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            Index = input.ReadInt32();
            break;
          }
          // Both forms of field 2 are accepted: 18 is the packed block and 16 is a single unpacked
          // varint, and either one appends to Children.
          case 18:
          case 16: {
            children_.AddEntriesFrom(ref input, _repeated_children_codec);
            break;
          }
          case 24: {
            Phase = (global::Domain.InternalApi.Impl.PhaseDto) input.ReadEnum();
            break;
          }
          // Setting Owner through the property sets the presence bit, so any Owner read from input
          // reports HasOwner as true.
          case 32: {
            Owner = (global::Domain.InternalApi.Impl.OwnerDto) input.ReadEnum();
            break;
          }
          case 40: {
            Type = (global::Domain.InternalApi.Impl.StructureTypeDto) input.ReadEnum();
            break;
          }
          case 48: {
            ParentType = (global::Domain.InternalApi.Impl.StructureTypeDto) input.ReadEnum();
            break;
          }
          case 58: {
            Code = input.ReadString();
            break;
          }
          case 66: {
            ActionCode = input.ReadString();
            break;
          }
          // 74 is packed bets; 73 is one unpacked value with fixed 64-bit wire type. Both append
          // to Bets.
          case 74:
          case 73: {
            bets_.AddEntriesFrom(ref input, _repeated_bets_codec);
            break;
          }
          case 82: {
            CreatedWith = input.ReadString();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Структура представляет собой обход дерева в ширину (представление Convert<NVector<LeafNode>>() в msgpack)
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public sealed partial class StructureTreeDto : pb::IMessage<StructureTreeDto>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Parser for the tree; each nested node inside it is read through StructureNodeDto.Parser.
    /// </summary>
    private static readonly pb::MessageParser<StructureTreeDto> _parser = new pb::MessageParser<StructureTreeDto>(() => new StructureTreeDto());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<StructureTreeDto> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Next entry after StructureNodeDto in the same descriptor's message list.
      get { return global::Domain.InternalApi.Impl.DomainReflection.Descriptor.MessageTypes[35]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public StructureTreeDto() {
      OnConstruction();
    }

    partial void OnConstruction();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public StructureTreeDto(StructureTreeDto other) : this() {
      // Cloning the list deep-clones each contained node, so the copy's nodes can be changed
      // independently.
      nodes_ = other.nodes_.Clone();
      // RangeTries is deep-cloned when present and stays null when absent, so the copy keeps the
      // same presence.
      rangeTries_ = other.rangeTries_ != null ? other.rangeTries_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public StructureTreeDto Clone() {
      return new StructureTreeDto(this);
    }

    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public const int NodesFieldNumber = 1;
    /// <summary>
    /// Tag 10 is field 1, length-delimited; each node is written as its own tagged, length-prefixed
    /// entry rather than packed.
    /// </summary>
    private static readonly pb::FieldCodec<global::Domain.InternalApi.Impl.StructureNodeDto> _repeated_nodes_codec
        = pb::FieldCodec.ForMessage(10, global::Domain.InternalApi.Impl.StructureNodeDto.Parser);
    /// <summary>
    /// Order is kept on write and read, so the position of a node in this list is preserved across
    /// serialisation.
    /// </summary>
    private readonly pbc::RepeatedField<global::Domain.InternalApi.Impl.StructureNodeDto> nodes_ = new pbc::RepeatedField<global::Domain.InternalApi.Impl.StructureNodeDto>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Domain.InternalApi.Impl.StructureNodeDto> Nodes {
      get { return nodes_; }
    }

    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public const int RangeTriesFieldNumber = 2;
    /// <summary>
    /// Null means absent; presence for this field is tracked by the reference rather than by
    /// presence bits.
    /// </summary>
    private global::Domain.InternalApi.Impl.Pair_RangeTreeDto rangeTries_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Domain.InternalApi.Impl.Pair_RangeTreeDto RangeTries {
      get { return rangeTries_; }
      set {
        rangeTries_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as StructureTreeDto);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(StructureTreeDto other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if(!nodes_.Equals(other.nodes_)) return false;
      // object.Equals handles null on either side: two nulls are equal, and null against an
      // instance is not.
      if (!object.Equals(RangeTries, other.RangeTries)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      hash ^= nodes_.GetHashCode();
      // An absent RangeTries leaves the hash unchanged.
      if (rangeTries_ != null) hash ^= RangeTries.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each node is written as tag 10, its CalculateSize length, then its fields; an empty list
      // writes nothing.
      nodes_.WriteTo(ref output, _repeated_nodes_codec);
      // An instance is written even when all of its fields are default, so presence survives a
      // round trip as an empty nested message.
      if (rangeTries_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(RangeTries);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      size += nodes_.CalculateSize(_repeated_nodes_codec);
      if (rangeTries_ != null) {
        // Tag byte plus the nested message size with its length prefix; an empty RangeTries still
        // costs 2 bytes.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(RangeTries);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(StructureTreeDto other) {
      if (other == null) {
        return;
      }
      // Nodes from other are appended after this tree's nodes, so merging two trees concatenates
      // their node lists.
      nodes_.Add(other.nodes_);
      // RangeTries is merged field by field into an existing instance, or into a new one created
      // first, and is not replaced outright.
      if (other.rangeTries_ != null) {
        if (rangeTries_ == null) {
          RangeTries = new global::Domain.InternalApi.Impl.Pair_RangeTreeDto();
        }
        // Reached only when other.RangeTries is non-null, so the nested merge always has a value
        // to read.
        RangeTries.MergeFrom(other.RangeTries);
      }
      // Unknown fields are combined as in the node merge.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // Stops when ReadTag returns 0 at the end of the input.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // Each occurrence of tag 10 adds exactly one node parsed from its length-delimited
          // bytes.
          case 10: {
            nodes_.AddEntriesFrom(ref input, _repeated_nodes_codec);
            break;
          }
          // A repeated field 2 in the input merges into the RangeTries already read instead of
          // replacing it.
          case 18: {
            if (rangeTries_ == null) {
              RangeTries = new global::Domain.InternalApi.Impl.Pair_RangeTreeDto();
            }
            // ReadMessage reads the length prefix and parses only that many bytes into RangeTries.
            input.ReadMessage(RangeTries);
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
