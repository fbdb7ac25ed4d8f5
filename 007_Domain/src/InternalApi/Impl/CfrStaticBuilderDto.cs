/*
 * Three message types are converted to and from the protocol buffers wire format.
 * CfrStaticBuilderDto holds six optional sub-messages and one double. Pair_Array_StarterDataDto
 * and Pair_Strings each hold two repeated fields: IP, field 1, and OOP, field 2. For each type,
 * WriteTo hands the stream to InternalWriteTo, which emits each set field as a fixed tag followed
 * by its payload; CalculateSize predicts that byte count; and MergeFrom(CodedInputStream) runs
 * InternalMergeFrom, which dispatches on each tag until input ends. Tags the switch does not know
 * are kept in _unknownFields, so they survive a parse-then-write round trip and take part in
 * equality, hashing, cloning and merging.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Domain.InternalApi.Impl {

  #region Messages
  public sealed partial class CfrStaticBuilderDto : pb::IMessage<CfrStaticBuilderDto>
      , pb::IBufferMessage
  {
    /// <summary>
    /// One shared parser per type. Its factory creates an empty message, which parsing then fills
    /// through MergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<CfrStaticBuilderDto> _parser = new pb::MessageParser<CfrStaticBuilderDto>(() => new CfrStaticBuilderDto());
    /// <summary>
    /// Holds fields read from the wire whose tags InternalMergeFrom has no case for. It stays null
    /// until the first such field arrives, so every use below checks for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<CfrStaticBuilderDto> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 24 is this message's position in the DomainReflection descriptor's message list. If
      // the messages there are reordered and this index is not changed, it returns another type's
      // descriptor.
      get { return global::Domain.InternalApi.Impl.DomainReflection.Descriptor.MessageTypes[24]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// Partial hook with no body in this part. Both constructors call it after their own work, so
    /// any implementation sees the fields already set.
    /// </summary>
    partial void OnConstruction();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public CfrStaticBuilderDto() {
      OnConstruction();
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public CfrStaticBuilderDto(CfrStaticBuilderDto other) : this() {
      // Deep copy: each set sub-message is cloned rather than shared, so later edits to nested
      // messages of the copy leave the source unchanged. A null field, meaning unset, stays null.
      pocketsDecoder_ = other.pocketsDecoder_ != null ? other.pocketsDecoder_.Clone() : null;
      structureTree_ = other.structureTree_ != null ? other.structureTree_.Clone() : null;
      evsBase_ = other.evsBase_ != null ? other.evsBase_.Clone() : null;
      evsWin_ = other.evsWin_ != null ? other.evsWin_.Clone() : null;
      evsPre_ = other.evsPre_ != null ? other.evsPre_.Clone() : null;
      structureEvs_ = other.structureEvs_ != null ? other.structureEvs_.Clone() : null;
      // A double is a value type, so plain assignment is already an independent copy.
      exploitabilityScale_ = other.exploitabilityScale_;
      // Unknown fields are copied as well, so a clone writes the same bytes as its source,
      // including fields this type cannot interpret.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
      // The this() call has already run the hook once on the empty instance, so for a copy it runs
      // twice: once before and once after the fields are filled.
      OnConstruction();
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public CfrStaticBuilderDto Clone() {
      return new CfrStaticBuilderDto(this);
    }

    /// <summary>Field number for the "pocketsDecoder" field.</summary>
    public const int PocketsDecoderFieldNumber = 1;
    /// <summary>
    /// Null means the field is absent. Writing, sizing, hashing and merging all skip it, and
    /// assigning null through the setter clears it.
    /// </summary>
    private global::Domain.InternalApi.Impl.PocketsDecoderDto pocketsDecoder_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Domain.InternalApi.Impl.PocketsDecoderDto PocketsDecoder {
      get { return pocketsDecoder_; }
      set {
        pocketsDecoder_ = value;
      }
    }

    /// <summary>Field number for the "structureTree" field.</summary>
    public const int StructureTreeFieldNumber = 2;
    private global::Domain.InternalApi.Impl.StructureTreeDto structureTree_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Domain.InternalApi.Impl.StructureTreeDto StructureTree {
      get { return structureTree_; }
      set {
        structureTree_ = value;
      }
    }

    /// <summary>Field number for the "evsBase" field.</summary>
    public const int EvsBaseFieldNumber = 3;
    /// <summary>
    /// EvsBase, EvsWin and EvsPre share the Pair_Double type but use field numbers 3, 4 and 5, so
    /// on the wire only the tag tells them apart.
    /// </summary>
    private global::Domain.InternalApi.Impl.Pair_Double evsBase_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Domain.InternalApi.Impl.Pair_Double EvsBase {
      get { return evsBase_; }
      set {
        evsBase_ = value;
      }
    }

    /// <summary>Field number for the "evsWin" field.</summary>
    public const int EvsWinFieldNumber = 4;
    private global::Domain.InternalApi.Impl.Pair_Double evsWin_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Domain.InternalApi.Impl.Pair_Double EvsWin {
      get { return evsWin_; }
      set {
        evsWin_ = value;
      }
    }

    /// <summary>Field number for the "evsPre" field.</summary>
    public const int EvsPreFieldNumber = 5;
    private global::Domain.InternalApi.Impl.Pair_Double evsPre_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Domain.InternalApi.Impl.Pair_Double EvsPre {
      get { return evsPre_; }
      set {
        evsPre_ = value;
      }
    }

    /// <summary>Field number for the "structureEvs" field.</summary>
    public const int StructureEvsFieldNumber = 6;
    private global::Domain.InternalApi.Impl.StructureEvsDto structureEvs_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Domain.InternalApi.Impl.StructureEvsDto StructureEvs {
      get { return structureEvs_; }
      set {
        structureEvs_ = value;
      }
    }

    /// <summary>Field number for the "exploitabilityScale" field.</summary>
    public const int ExploitabilityScaleFieldNumber = 7;
    /// <summary>
    /// Plain scalar with no presence flag: 0 is both the default and "unset". Writing, sizing and
    /// hashing skip a value of exactly 0, including negative zero, so after a round trip such a
    /// value reads back as 0.
    /// </summary>
    private double exploitabilityScale_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public double ExploitabilityScale {
      get { return exploitabilityScale_; }
      set {
        exploitabilityScale_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // A null argument or one of another type becomes null through the as cast, and the typed
      // overload then returns false.
      return Equals(other as CfrStaticBuilderDto);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(CfrStaticBuilderDto other) {
      // Null is never equal to an existing message. The reference check that follows is only a
      // shortcut for comparing an instance with itself.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals treats two nulls as equal and a null against a set field as unequal.
      // Otherwise it defers to the sub-message's own Equals, so nested messages are compared by
      // content.
      if (!object.Equals(PocketsDecoder, other.PocketsDecoder)) return false;
      if (!object.Equals(StructureTree, other.StructureTree)) return false;
      if (!object.Equals(EvsBase, other.EvsBase)) return false;
      if (!object.Equals(EvsWin, other.EvsWin)) return false;
      if (!object.Equals(EvsPre, other.EvsPre)) return false;
      if (!object.Equals(StructureEvs, other.StructureEvs)) return false;
      // Compares bit patterns rather than using ==, so NaN equals a NaN with the same bits, and
      // 0.0 differs from -0.0.
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(ExploitabilityScale, other.ExploitabilityScale)) return false;
      // Static object.Equals lets two messages with no unknown fields, both null, compare equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // XOR of the hashes of set fields, seeded with 1. Unset fields add nothing, which keeps the
      // hash in step with Equals: messages that compare equal skip the same fields and so hash the
      // same.
      int hash = 1;
      if (pocketsDecoder_ != null) hash ^= PocketsDecoder.GetHashCode();
      if (structureTree_ != null) hash ^= StructureTree.GetHashCode();
      if (evsBase_ != null) hash ^= EvsBase.GetHashCode();
      if (evsWin_ != null) hash ^= EvsWin.GetHashCode();
      if (evsPre_ != null) hash ^= EvsPre.GetHashCode();
      if (structureEvs_ != null) hash ^= StructureEvs.GetHashCode();
      // Uses the same bitwise comparer as Equals so that equal values hash alike; zero is skipped,
      // just as in InternalWriteTo.
      if (ExploitabilityScale != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(ExploitabilityScale);
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Renders the message as JSON for logs and debugging. This text is meant for reading, not
      // for round-tripping.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage wraps the stream in a write context and calls InternalWriteTo below.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields go out in ascending field-number order, each only when set. A tag byte is field
      // number × 8 + wire type. Sub-messages use wire type 2 (length-delimited), giving 1×8+2 = 10
      // up to 6×8+2 = 50. The double uses wire type 1 (64-bit), giving 7×8+1 = 57.
      if (pocketsDecoder_ != null) {
        output.WriteRawTag(10);
        // WriteMessage writes the nested message's length as a varint and then its body. The
        // length comes from the nested CalculateSize, so that size must be exact.
        output.WriteMessage(PocketsDecoder);
      }
      if (structureTree_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(StructureTree);
      }
      if (evsBase_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(EvsBase);
      }
      if (evsWin_ != null) {
        output.WriteRawTag(34);
        output.WriteMessage(EvsWin);
      }
      if (evsPre_ != null) {
        output.WriteRawTag(42);
        output.WriteMessage(EvsPre);
      }
      if (structureEvs_ != null) {
        output.WriteRawTag(50);
        output.WriteMessage(StructureEvs);
      }
      if (ExploitabilityScale != 0D) {
        // Tag 57 marks a fixed 8-byte little-endian double, not a varint.
        output.WriteRawTag(57);
        output.WriteDouble(ExploitabilityScale);
      }
      if (_unknownFields != null) {
        // Unknown fields are appended after all known fields, in the form they were read.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must equal exactly the number of bytes InternalWriteTo emits, because enclosing messages
      // write length prefixes taken from this value.
      int size = 0;
      if (pocketsDecoder_ != null) {
        // One byte for the tag, since every tag here is below 128 and fits in a single varint
        // byte. ComputeMessageSize adds the length prefix and the body. For example, a 5-byte
        // sub-message costs 1 + 1 + 5 = 7.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(PocketsDecoder);
      }
      if (structureTree_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(StructureTree);
      }
      if (evsBase_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(EvsBase);
      }
      if (evsWin_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(EvsWin);
      }
      if (evsPre_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(EvsPre);
      }
      if (structureEvs_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(StructureEvs);
      }
      if (ExploitabilityScale != 0D) {
        // One tag byte plus eight bytes for the fixed-width double, always 9 when the value is
        // nonzero.
        size += 1 + 8;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(CfrStaticBuilderDto other) {
      // Merging from null does nothing.
      if (other == null) {
        return;
      }
      // Sub-messages are merged recursively, not replaced. A missing local field is first created
      // empty, then the other's set fields are folded into it. The other's instance is never
      // stored here, so later edits to it do not reach this message.
      if (other.pocketsDecoder_ != null) {
        if (pocketsDecoder_ == null) {
          PocketsDecoder = new global::Domain.InternalApi.Impl.PocketsDecoderDto();
        }
        PocketsDecoder.MergeFrom(other.PocketsDecoder);
      }
      if (other.structureTree_ != null) {
        if (structureTree_ == null) {
          StructureTree = new global::Domain.InternalApi.Impl.StructureTreeDto();
        }
        StructureTree.MergeFrom(other.StructureTree);
      }
      if (other.evsBase_ != null) {
        if (evsBase_ == null) {
          EvsBase = new global::Domain.InternalApi.Impl.Pair_Double();
        }
        EvsBase.MergeFrom(other.EvsBase);
      }
      if (other.evsWin_ != null) {
        if (evsWin_ == null) {
          EvsWin = new global::Domain.InternalApi.Impl.Pair_Double();
        }
        EvsWin.MergeFrom(other.EvsWin);
      }
      if (other.evsPre_ != null) {
        if (evsPre_ == null) {
          EvsPre = new global::Domain.InternalApi.Impl.Pair_Double();
        }
        EvsPre.MergeFrom(other.EvsPre);
      }
      if (other.structureEvs_ != null) {
        if (structureEvs_ == null) {
          StructureEvs = new global::Domain.InternalApi.Impl.StructureEvsDto();
        }
        StructureEvs.MergeFrom(other.StructureEvs);
      }
      // A zero in other counts as unset and never overwrites. Any nonzero value replaces the local
      // one: local 0.5 merged with 0 stays 0.5, and merged with 2.0 becomes 2.0.
      if (other.ExploitabilityScale != 0D) {
        ExploitabilityScale = other.ExploitabilityScale;
      }
      // The two sets of unknown fields are combined, so fields this type does not understand are
      // kept from both messages.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage runs InternalMergeFrom. Parsing adds to the existing state rather than
      // clearing it first, so reading into a filled message merges the two.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 once the current message's data is used up, which ends the loop. A
      // nested message stops at its length limit, not at the end of the whole stream.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // The case labels match the whole tag, wire type included. A known field number sent
            // with an unexpected wire type therefore lands here and is kept as unknown, for
            // example field 1 as a varint, tag 8.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // If the same field occurs more than once in the input, each later occurrence is
            // merged into the instance already created rather than replacing it.
            if (pocketsDecoder_ == null) {
              PocketsDecoder = new global::Domain.InternalApi.Impl.PocketsDecoderDto();
            }
            input.ReadMessage(PocketsDecoder);
            break;
          }
          case 18: {
            if (structureTree_ == null) {
              StructureTree = new global::Domain.InternalApi.Impl.StructureTreeDto();
            }
            input.ReadMessage(StructureTree);
            break;
          }
          case 26: {
            if (evsBase_ == null) {
              EvsBase = new global::Domain.InternalApi.Impl.Pair_Double();
            }
            input.ReadMessage(EvsBase);
            break;
          }
          case 34: {
            if (evsWin_ == null) {
              EvsWin = new global::Domain.InternalApi.Impl.Pair_Double();
            }
            input.ReadMessage(EvsWin);
            break;
          }
          case 42: {
            if (evsPre_ == null) {
              EvsPre = new global::Domain.InternalApi.Impl.Pair_Double();
            }
            input.ReadMessage(EvsPre);
            break;
          }
          case 50: {
            if (structureEvs_ == null) {
              StructureEvs = new global::Domain.InternalApi.Impl.StructureEvsDto();
            }
            input.ReadMessage(StructureEvs);
            break;
          }
          case 57: {
            // Unlike merging from another message, a zero read here is stored. When the field
            // occurs more than once, the last value read wins.
            ExploitabilityScale = input.ReadDouble();
            break;
          }
        }
      }
    }

  }

  public sealed partial class Pair_Array_StarterDataDto : pb::IMessage<Pair_Array_StarterDataDto>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser. Its factory creates an empty instance for the parse to fill.
    /// </summary>
    private static readonly pb::MessageParser<Pair_Array_StarterDataDto> _parser = new pb::MessageParser<Pair_Array_StarterDataDto>(() => new Pair_Array_StarterDataDto());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<Pair_Array_StarterDataDto> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 25 in the DomainReflection message list. It must follow the schema order just as
      // CfrStaticBuilderDto's index 24 does.
      get { return global::Domain.InternalApi.Impl.DomainReflection.Descriptor.MessageTypes[25]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    partial void OnConstruction();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Pair_Array_StarterDataDto() {
      OnConstruction();
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Pair_Array_StarterDataDto(Pair_Array_StarterDataDto other) : this() {
      // RepeatedField.Clone also clones each message element, so the copy's lists and their
      // StarterDataDto entries can be changed without touching the source.
      iP_ = other.iP_.Clone();
      oOP_ = other.oOP_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
      OnConstruction();
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Pair_Array_StarterDataDto Clone() {
      return new Pair_Array_StarterDataDto(this);
    }

    /// <summary>Field number for the "IP" field.</summary>
    public const int IPFieldNumber = 1;
    /// <summary>
    /// The codec stores the full tag 10 (field 1, length-delimited) and StarterDataDto's parser.
    /// Writing, sizing and reading use it for each element.
    /// </summary>
    private static readonly pb::FieldCodec<global::Domain.InternalApi.Impl.StarterDataDto> _repeated_iP_codec
        = pb::FieldCodec.ForMessage(10, global::Domain.InternalApi.Impl.StarterDataDto.Parser);
    /// <summary>
    /// Never null: an empty list means the field is absent. The list is readonly and IP has no
    /// setter, so callers change its contents in place instead of assigning a new list.
    /// </summary>
    private readonly pbc::RepeatedField<global::Domain.InternalApi.Impl.StarterDataDto> iP_ = new pbc::RepeatedField<global::Domain.InternalApi.Impl.StarterDataDto>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Domain.InternalApi.Impl.StarterDataDto> IP {
      get { return iP_; }
    }

    /// <summary>Field number for the "OOP" field.</summary>
    public const int OOPFieldNumber = 2;
    private static readonly pb::FieldCodec<global::Domain.InternalApi.Impl.StarterDataDto> _repeated_oOP_codec
        = pb::FieldCodec.ForMessage(18, global::Domain.InternalApi.Impl.StarterDataDto.Parser);
    private readonly pbc::RepeatedField<global::Domain.InternalApi.Impl.StarterDataDto> oOP_ = new pbc::RepeatedField<global::Domain.InternalApi.Impl.StarterDataDto>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Domain.InternalApi.Impl.StarterDataDto> OOP {
      get { return oOP_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as Pair_Array_StarterDataDto);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(Pair_Array_StarterDataDto other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // RepeatedField equality checks counts and then elements pairwise in order, so the same
      // entries in a different order are not equal.
      if(!iP_.Equals(other.iP_)) return false;
      if(!oOP_.Equals(other.oOP_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // Both lists are always mixed into the hash, even when empty, because a list has no null
      // state like the optional fields of CfrStaticBuilderDto.
      hash ^= iP_.GetHashCode();
      hash ^= oOP_.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each element is written separately as tag 10, then its length and its body. All IP
      // elements come before all OOP elements, and an empty list writes nothing.
      iP_.WriteTo(ref output, _repeated_iP_codec);
      oOP_.WriteTo(ref output, _repeated_oOP_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      // Counts one tag byte, one length prefix and the body for each element, matching what
      // WriteTo emits per entry.
      size += iP_.CalculateSize(_repeated_iP_codec);
      size += oOP_.CalculateSize(_repeated_oOP_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(Pair_Array_StarterDataDto other) {
      if (other == null) {
        return;
      }
      // Appends the other's elements after the existing ones, so merging concatenates lists rather
      // than replacing them: 2 local entries plus 3 from other gives 5, in that order.
      iP_.Add(other.iP_);
      oOP_.Add(other.oOP_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      // Each occurrence of a tag is one element. IP and OOP entries may be interleaved in the
      // input, and each lands in its own list in the order read.
      switch(tag) {
        default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 10: {
          // AddEntriesFrom parses one StarterDataDto from the length-delimited payload and appends
          // it to IP.
          iP_.AddEntriesFrom(ref input, _repeated_iP_codec);
          break;
        }
        case 18: {
          // Tag 18 is field 2 with wire type 2, so these entries go to OOP.
          oOP_.AddEntriesFrom(ref input, _repeated_oOP_codec);
          break;
        }
      }
      }
    }

  }

  public sealed partial class Pair_Strings : pb::IMessage<Pair_Strings>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser. Its factory creates an empty instance for the parse to fill.
    /// </summary>
    private static readonly pb::MessageParser<Pair_Strings> _parser = new pb::MessageParser<Pair_Strings>(() => new Pair_Strings());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<Pair_Strings> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 26 in the DomainReflection message list, the position right after
      // Pair_Array_StarterDataDto.
      get { return global::Domain.InternalApi.Impl.DomainReflection.Descriptor.MessageTypes[26]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    partial void OnConstruction();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Pair_Strings() {
      OnConstruction();
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Pair_Strings(Pair_Strings other) : this() {
      // Strings are immutable, so cloning the lists is enough to make the copy independent of the
      // source.
      iP_ = other.iP_.Clone();
      oOP_ = other.oOP_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
      OnConstruction();
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Pair_Strings Clone() {
      return new Pair_Strings(this);
    }

    /// <summary>Field number for the "IP" field.</summary>
    public const int IPFieldNumber = 1;
    /// <summary>
    /// The string codec writes tag 10, then the UTF-8 byte length as a varint, then the bytes.
    /// </summary>
    private static readonly pb::FieldCodec<string> _repeated_iP_codec
        = pb::FieldCodec.ForString(10);
    /// <summary>
    /// RepeatedField refuses null elements, so every entry is a real string, possibly empty. An
    /// empty string is still written as an element, with length 0.
    /// </summary>
    private readonly pbc::RepeatedField<string> iP_ = new pbc::RepeatedField<string>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<string> IP {
      get { return iP_; }
    }

    /// <summary>Field number for the "OOP" field.</summary>
    public const int OOPFieldNumber = 2;
    private static readonly pb::FieldCodec<string> _repeated_oOP_codec
        = pb::FieldCodec.ForString(18);
    private readonly pbc::RepeatedField<string> oOP_ = new pbc::RepeatedField<string>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<string> OOP {
      get { return oOP_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as Pair_Strings);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(Pair_Strings other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Elements are compared in order with ordinal string equality: ["a","b"] does not equal
      // ["b","a"].
      if(!iP_.Equals(other.iP_)) return false;
      if(!oOP_.Equals(other.oOP_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // Both lists are always hashed, empty or not, in step with Equals, which always compares
      // both lists.
      hash ^= iP_.GetHashCode();
      hash ^= oOP_.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Strings are length-delimited and cannot be packed, so each entry gets its own tag. Three
      // IP strings mean three tag-10 records in a row.
      iP_.WriteTo(ref output, _repeated_iP_codec);
      oOP_.WriteTo(ref output, _repeated_oOP_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      // For each string: one tag byte, a varint length and its UTF-8 byte count. "ab" costs 1 + 1
      // + 2 = 4 bytes.
      size += iP_.CalculateSize(_repeated_iP_codec);
      size += oOP_.CalculateSize(_repeated_oOP_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(Pair_Strings other) {
      if (other == null) {
        return;
      }
      // Concatenates like the StarterDataDto version: the other's strings follow the local ones in
      // their original order.
      iP_.Add(other.iP_);
      oOP_.Add(other.oOP_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 10: {
          // Each tag-10 occurrence carries exactly one string, which is read as UTF-8 and appended
          // to IP.
          iP_.AddEntriesFrom(ref input, _repeated_iP_codec);
          break;
        }
        case 18: {
          // Tag 18 entries go to OOP in the same way, whatever their position relative to IP
          // entries.
          oOP_.AddEntriesFrom(ref input, _repeated_oOP_codec);
          break;
        }
      }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
