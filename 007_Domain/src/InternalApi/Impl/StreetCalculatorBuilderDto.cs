/*
 * Carries a phase value and four optional nested builder messages (storage plus multiply,
 * evaluate-leaves and add-up pairs) as a protocol buffers message, with copying, equality,
 * hashing, sizing, binary writing and parsing. WriteTo and MergeFrom(CodedInputStream) hand off to
 * the Google.Protobuf buffer machinery, which calls back into InternalWriteTo and
 * InternalMergeFrom. Those two methods and CalculateSize must agree on which fields are emitted. A
 * field is emitted only when it differs from its default: Phase when not Preflop, and each nested
 * message when non-null. Fields with unrecognised tags survive a parse in _unknownFields and are
 * written back after the known fields.
 */
using pb = global::Google.Protobuf;
namespace Domain.InternalApi.Impl {

  public sealed class StreetCalculatorBuilderDto : pb::IMessage<StreetCalculatorBuilderDto>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser whose factory builds an empty instance, which parsing then fills through
    /// InternalMergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<StreetCalculatorBuilderDto> _parser = new pb::MessageParser<StreetCalculatorBuilderDto>(() => new StreetCalculatorBuilderDto());
    /// <summary>
    /// Holds fields read from input whose tags match no case in InternalMergeFrom; it stays null
    /// until one is seen, so every null check on it means nothing unknown was read.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<StreetCalculatorBuilderDto> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::Reflection.MessageDescriptor Descriptor {
      // The descriptor is picked by position in DomainReflection's message list, so index 18 must
      // stay aligned with where this message sits there.
      get { return DomainReflection.Descriptor.MessageTypes[18]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pb::Reflection.MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>Field number for the "phase" field.</summary>
    public const int PhaseFieldNumber = 1;
    /// <summary>
    /// Preflop is the value every method treats as unset: it is not hashed, written, sized or
    /// merged over.
    /// </summary>
    private PhaseDto phase_ = PhaseDto.Preflop;

    /// <summary>Field number for the "storage" field.</summary>
    public const int StorageFieldNumber = 2;
    private StreetCalculatorStorageBuilderDto storage_;

    /// <summary>Field number for the "multiply" field.</summary>
    public const int MultiplyFieldNumber = 3;
    private Pair_MultiplyBuilderDto multiply_;

    /// <summary>Field number for the "evaluateLeaves" field.</summary>
    public const int EvaluateLeavesFieldNumber = 4;
    private Pair_EvaluateLeavesBuilderDto evaluateLeaves_;

    /// <summary>Field number for the "addUp" field.</summary>
    public const int AddUpFieldNumber = 5;
    private Pair_AddUpBuilderDto addUp_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public StreetCalculatorBuilderDto() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public StreetCalculatorBuilderDto(StreetCalculatorBuilderDto other) : this() {
      phase_ = other.phase_;
      // Nested messages are cloned rather than shared, so changing the copy's Storage or pairs
      // leaves the source untouched; null stays null.
      storage_ = other.storage_ != null ? other.storage_.Clone() : null;
      multiply_ = other.multiply_ != null ? other.multiply_.Clone() : null;
      evaluateLeaves_ = other.evaluateLeaves_ != null ? other.evaluateLeaves_.Clone() : null;
      addUp_ = other.addUp_ != null ? other.addUp_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public StreetCalculatorBuilderDto Clone() {
      return new StreetCalculatorBuilderDto(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PhaseDto Phase {
      get { return phase_; }
      set {
        phase_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public StreetCalculatorStorageBuilderDto Storage {
      get { return storage_; }
      set {
        storage_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Pair_MultiplyBuilderDto Multiply {
      get { return multiply_; }
      set {
        multiply_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Pair_EvaluateLeavesBuilderDto EvaluateLeaves {
      get { return evaluateLeaves_; }
      set {
        evaluateLeaves_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Pair_AddUpBuilderDto AddUp {
      get { return addUp_; }
      set {
        addUp_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as StreetCalculatorBuilderDto);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(StreetCalculatorBuilderDto other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Fields are compared in declaration order and the first difference returns false;
      // object.Equals treats two null nested messages as equal and null against non-null as
      // unequal.
      if (Phase != other.Phase) return false;
      if (!object.Equals(Storage, other.Storage)) return false;
      if (!object.Equals(Multiply, other.Multiply)) return false;
      if (!object.Equals(EvaluateLeaves, other.EvaluateLeaves)) return false;
      if (!object.Equals(AddUp, other.AddUp)) return false;
      // Unknown fields count, so two messages with matching known fields but different unread data
      // are not equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in each non-default field, so a message with every field at its
      // default and no unknown fields hashes to 1; default-valued fields add nothing, which keeps
      // the hash consistent with Equals.
      int hash = 1;
      if (Phase != PhaseDto.Preflop) hash ^= Phase.GetHashCode();
      if (storage_ != null) hash ^= Storage.GetHashCode();
      if (multiply_ != null) hash ^= Multiply.GetHashCode();
      if (evaluateLeaves_ != null) hash ^= EvaluateLeaves.GetHashCode();
      if (addUp_ != null) hash ^= AddUp.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Tag 8 is field 1 with wire type 0 (varint): (1 << 3) | 0.
      if (Phase != PhaseDto.Preflop) {
        output.WriteRawTag(8);
        output.WriteEnum((int) Phase);
      }
      if (storage_ != null) {
        // Tags 18, 26, 34 and 42 are fields 2 to 5 with wire type 2 (length-delimited), for
        // example (2 << 3) | 2 = 18; WriteMessage writes the nested size and then its bytes.
        output.WriteRawTag(18);
        output.WriteMessage(Storage);
      }
      if (multiply_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(Multiply);
      }
      if (evaluateLeaves_ != null) {
        output.WriteRawTag(34);
        output.WriteMessage(EvaluateLeaves);
      }
      if (addUp_ != null) {
        output.WriteRawTag(42);
        output.WriteMessage(AddUp);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (Phase != PhaseDto.Preflop) {
        // Each tag costs one byte because field numbers 1 to 5 fit in a single-byte varint tag;
        // for example an enum number of 3 costs 1 + 1 = 2 bytes.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Phase);
      }
      if (storage_ != null) {
        // ComputeMessageSize counts the nested message's length prefix as well as its body, so a
        // nested message with a 10-byte body costs 1 + 1 + 10 = 12 bytes.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Storage);
      }
      if (multiply_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Multiply);
      }
      if (evaluateLeaves_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(EvaluateLeaves);
      }
      if (addUp_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(AddUp);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(StreetCalculatorBuilderDto other) {
      // Merging null is a no-op rather than an error.
      if (other == null) {
        return;
      }
      // A Preflop phase in other cannot be told apart from an unset one, so merging can change
      // Phase but never reset it to Preflop.
      if (other.Phase != PhaseDto.Preflop) {
        Phase = other.Phase;
      }
      if (other.storage_ != null) {
        // Nested messages are merged field by field into the existing instance instead of being
        // replaced, and an empty one is created first when this side has none, so Storage never
        // ends up referring to other's object.
        if (storage_ == null) {
          Storage = new StreetCalculatorStorageBuilderDto();
        }
        Storage.MergeFrom(other.Storage);
      }
      if (other.multiply_ != null) {
        if (multiply_ == null) {
          Multiply = new Pair_MultiplyBuilderDto();
        }
        Multiply.MergeFrom(other.Multiply);
      }
      if (other.evaluateLeaves_ != null) {
        if (evaluateLeaves_ == null) {
          EvaluateLeaves = new Pair_EvaluateLeavesBuilderDto();
        }
        EvaluateLeaves.MergeFrom(other.EvaluateLeaves);
      }
      if (other.addUp_ != null) {
        if (addUp_ == null) {
          AddUp = new Pair_AddUpBuilderDto();
        }
        AddUp.MergeFrom(other.AddUp);
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Existing values are kept unless the input overwrites them or merges into them.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of input, which ends the loop; each case matches the
      // field-number-plus-wire-type value that InternalWriteTo writes.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any other tag, including a known field number with an unexpected wire type, is kept
            // in _unknownFields rather than rejected.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // A later occurrence of tag 8 overwrites an earlier one, and the raw integer is cast
            // even if PhaseDto declares no member for it.
            Phase = (PhaseDto) input.ReadEnum();
            break;
          }
          case 18: {
            // Repeated occurrences of a nested field merge into the same instance rather than
            // replacing it, which matches MergeFrom(StreetCalculatorBuilderDto).
            if (storage_ == null) {
              Storage = new StreetCalculatorStorageBuilderDto();
            }
            input.ReadMessage(Storage);
            break;
          }
          case 26: {
            if (multiply_ == null) {
              Multiply = new Pair_MultiplyBuilderDto();
            }
            input.ReadMessage(Multiply);
            break;
          }
          case 34: {
            if (evaluateLeaves_ == null) {
              EvaluateLeaves = new Pair_EvaluateLeavesBuilderDto();
            }
            input.ReadMessage(EvaluateLeaves);
            break;
          }
          case 42: {
            if (addUp_ == null) {
              AddUp = new Pair_AddUpBuilderDto();
            }
            input.ReadMessage(AddUp);
            break;
          }
        }
      }
    }

  }

}
