/*
 * Holds a phase, a pair of cumulative street containers, a counterfactual street container and a
 * node count as a protocol buffers message that can be cloned, compared, hashed, sized, written
 * and parsed. StreetCalculatorBuilderDto embeds it as field 2, so its CalculateSize result feeds
 * that message's length prefix. Only non-default values go on the wire: a Phase other than
 * Preflop, non-null containers and a non-zero NodeCount. Parsing goes through
 * MergeFrom(CodedInputStream) into InternalMergeFrom, which overwrites scalars, merges into nested
 * containers and keeps unrecognised fields so they can be written out again.
 */
using pb = global::Google.Protobuf;
namespace Domain.InternalApi.Impl {

  public sealed class StreetCalculatorStorageBuilderDto : pb::IMessage<StreetCalculatorStorageBuilderDto>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Static parser shared by all callers; each parse starts from a new empty instance.
    /// </summary>
    private static readonly pb::MessageParser<StreetCalculatorStorageBuilderDto> _parser = new pb::MessageParser<StreetCalculatorStorageBuilderDto>(() => new StreetCalculatorStorageBuilderDto());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<StreetCalculatorStorageBuilderDto> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::Reflection.MessageDescriptor Descriptor {
      // Index 19 in DomainReflection's message list, one past the builder message; it must track
      // this message's position there.
      get { return DomainReflection.Descriptor.MessageTypes[19]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pb::Reflection.MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>Field number for the "phase" field.</summary>
    public const int PhaseFieldNumber = 1;
    /// <summary>
    /// The default Preflop is treated as absent throughout: a Phase of Preflop is neither written
    /// nor copied over by MergeFrom.
    /// </summary>
    private PhaseDto phase_ = PhaseDto.Preflop;

    /// <summary>Field number for the "cumulativeContainers" field.</summary>
    public const int CumulativeContainersFieldNumber = 2;
    private Pair_StreetContainerDto cumulativeContainers_;

    /// <summary>Field number for the "counterfactualContainer" field.</summary>
    public const int CounterfactualContainerFieldNumber = 3;
    private StreetContainerDto counterfactualContainer_;

    /// <summary>Field number for the "nodeCount" field.</summary>
    public const int NodeCountFieldNumber = 4;
    /// <summary>
    /// Zero is the unset value for NodeCount: it is skipped when hashing, writing, sizing and
    /// merging, so after a round trip a NodeCount of 0 cannot be told apart from a missing one.
    /// </summary>
    private int nodeCount_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public StreetCalculatorStorageBuilderDto() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public StreetCalculatorStorageBuilderDto(StreetCalculatorStorageBuilderDto other) : this() {
      phase_ = other.phase_;
      // Deep copy: both containers are cloned when present, and scalars are copied by value.
      cumulativeContainers_ = other.cumulativeContainers_ != null ? other.cumulativeContainers_.Clone() : null;
      counterfactualContainer_ = other.counterfactualContainer_ != null ? other.counterfactualContainer_.Clone() : null;
      nodeCount_ = other.nodeCount_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public StreetCalculatorStorageBuilderDto Clone() {
      return new StreetCalculatorStorageBuilderDto(this);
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
    public Pair_StreetContainerDto CumulativeContainers {
      get { return cumulativeContainers_; }
      set {
        cumulativeContainers_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public StreetContainerDto CounterfactualContainer {
      get { return counterfactualContainer_; }
      set {
        counterfactualContainer_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int NodeCount {
      get { return nodeCount_; }
      set {
        nodeCount_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as StreetCalculatorStorageBuilderDto);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(StreetCalculatorStorageBuilderDto other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Phase != other.Phase) return false;
      if (!object.Equals(CumulativeContainers, other.CumulativeContainers)) return false;
      if (!object.Equals(CounterfactualContainer, other.CounterfactualContainer)) return false;
      // NodeCount is compared by value after the containers, and unknown fields are compared last.
      if (NodeCount != other.NodeCount) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      if (Phase != PhaseDto.Preflop) hash ^= Phase.GetHashCode();
      if (cumulativeContainers_ != null) hash ^= CumulativeContainers.GetHashCode();
      if (counterfactualContainer_ != null) hash ^= CounterfactualContainer.GetHashCode();
      // A NodeCount of 0 adds nothing; a NodeCount of 5 XORs in 5, since int.GetHashCode returns
      // the value itself.
      if (NodeCount != 0) hash ^= NodeCount.GetHashCode();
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
      if (Phase != PhaseDto.Preflop) {
        output.WriteRawTag(8);
        output.WriteEnum((int) Phase);
      }
      // Tags 18 and 26 are fields 2 and 3, written as length-delimited nested messages.
      if (cumulativeContainers_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(CumulativeContainers);
      }
      if (counterfactualContainer_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(CounterfactualContainer);
      }
      if (NodeCount != 0) {
        // Tag 32 is (4 << 3) | 0, field 4 as a varint; WriteInt32 writes a negative count as a
        // 10-byte varint, and CalculateSize must count the same bytes.
        output.WriteRawTag(32);
        output.WriteInt32(NodeCount);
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
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Phase);
      }
      if (cumulativeContainers_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(CumulativeContainers);
      }
      if (counterfactualContainer_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(CounterfactualContainer);
      }
      if (NodeCount != 0) {
        // For example, NodeCount 300 needs a 2-byte varint, so it adds 1 + 2 = 3 bytes, while
        // NodeCount -1 adds 1 + 10 = 11.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(NodeCount);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(StreetCalculatorStorageBuilderDto other) {
      // A null source leaves this message unchanged.
      if (other == null) {
        return;
      }
      if (other.Phase != PhaseDto.Preflop) {
        Phase = other.Phase;
      }
      // Containers present in other are merged into this message's own containers, with empty ones
      // created first, so existing fields the source lacks survive the merge.
      if (other.cumulativeContainers_ != null) {
        if (cumulativeContainers_ == null) {
          CumulativeContainers = new Pair_StreetContainerDto();
        }
        CumulativeContainers.MergeFrom(other.CumulativeContainers);
      }
      if (other.counterfactualContainer_ != null) {
        if (counterfactualContainer_ == null) {
          CounterfactualContainer = new StreetContainerDto();
        }
        CounterfactualContainer.MergeFrom(other.CounterfactualContainer);
      }
      // Scalars are taken from other only when non-default, so merging cannot clear NodeCount back
      // to 0 or Phase back to Preflop.
      if (other.NodeCount != 0) {
        NodeCount = other.NodeCount;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Reads fields from the stream into this instance by way of InternalMergeFrom.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // Loops until ReadTag reports 0 at the end of the message's bytes; fields may arrive in any
      // order and each case handles its own.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Unrecognised tags are stored rather than dropped, so InternalWriteTo writes them
            // back.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            Phase = (PhaseDto) input.ReadEnum();
            break;
          }
          case 18: {
            // A second occurrence of field 2 or 3 merges into the container already read rather
            // than replacing it.
            if (cumulativeContainers_ == null) {
              CumulativeContainers = new Pair_StreetContainerDto();
            }
            input.ReadMessage(CumulativeContainers);
            break;
          }
          case 26: {
            if (counterfactualContainer_ == null) {
              CounterfactualContainer = new StreetContainerDto();
            }
            input.ReadMessage(CounterfactualContainer);
            break;
          }
          case 32: {
            // ReadInt32 takes a varint, and the last NodeCount in the input wins.
            NodeCount = input.ReadInt32();
            break;
          }
        }
      }
    }

  }

}
