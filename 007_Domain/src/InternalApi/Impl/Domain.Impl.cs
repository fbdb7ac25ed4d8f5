/*
 * Builds the protobuf FileDescriptor for Proto/Domain.proto once and exposes it through a
 * read-only static property. The static constructor joins the embedded Base64 pieces into one
 * string, decodes it to the serialized descriptor bytes, and passes them to
 * FileDescriptor.FromGeneratedCode. That call also takes the Timestamp well-known type as a
 * dependency and a table that ties three enum types and the message classes in
 * Domain.InternalApi.Impl to their parsers and property names. All state lives in one private
 * static field, written only by the static constructor. The runtime runs that constructor before
 * the first access to the class, so callers need no set-up call.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Domain.InternalApi.Impl {

  /// <summary>Holder for reflection information generated from Proto/Domain.proto</summary>
  public static class DomainReflection {

    #region Descriptor
    /// <summary>File descriptor for Proto/Domain.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // This returns the cached descriptor and does no work of its own. The runtime runs the
      // static constructor before this getter is first reached, so the field is already assigned.
      // If the constructor threw, this access and every later one raises
      // TypeInitializationException instead of returning null.
      get { return descriptor; }
    }
    /// <summary>
    /// The field is assigned only in the static constructor and has no setter. Every read of
    /// Descriptor therefore sees the same instance for the lifetime of the process.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The two steps must run in this order. The Base64 text has to be decoded into bytes before
    /// FromGeneratedCode can parse them and link them to the CLR types listed below. Because this
    /// is a type initializer, any exception here is not retried. It leaves the whole class unusable
    /// and surfaces as TypeInitializationException wherever Descriptor is read.
    /// </summary>
    static DomainReflection() {
      // string.Concat only joins the pieces, so the line breaks between them carry no meaning.
      // What counts is the exact character sequence. Changing any single character can make
      // FromBase64String throw FormatException on invalid Base64, or yield bytes that
      // FromGeneratedCode rejects when it parses them. Either failure happens inside the static
      // constructor, so edit the .proto source and regenerate the text rather than hand-editing
      // it.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChJQcm90by9Eb21haW4ucHJvdG8aH2dvb2dsZS9wcm90b2J1Zi90aW1lc3Rh",
            "bXAucHJvdG8isgIKEEFjY2Vzc29yQ2FjaGVEdG8SEAoIVGFza0pzb24YASAB",
            "KAkSDwoHUnVub3V0cxgCIAEoCRIrCgtDdW11bGF0aXZlcxgDIAMoCzIWLkFj",
            "Y2Vzc29yQ2FjaGVFbnRyeUR0bxInCgdXZWlnaHRzGAQgAygLMhYuQWNjZXNz",
            "b3JDYWNoZUVudHJ5RHRvEigKCEVxdWl0aWVzGAUgAygLMhYuQWNjZXNzb3JD",
            "YWNoZUVudHJ5RHRvEi8KD0NvdW50ZXJmYWN0dWFscxgGIAMoCzIWLkFjY2Vz",
            "c29yQ2FjaGVFbnRyeUR0bxIgCgpTdHJhdGVnaWVzGAcgAygLMgwuU3RyYXRl",
            "Z3lEdG8SFAoMV2l0aFN5bW1ldHJ5GAggASgIEhIKClN1aXRNYXBwZXIYCSAB",
            "KA0idgoVQWNjZXNzb3JDYWNoZUVudHJ5RHRvEhEKCU5vZGVJbmRleBgBIAEo",
            "BRIYCgVPd25lchgCIAEoDjIJLk93bmVyRHRvEg8KB1J1bm91dHMYAyABKAkS",
            "DwoHQ29udGVudBgEIAMoAhIOCgZOb2RlSWQYBSABKAkiIAoNTG9jYWxSYW5n",
            "ZUR0bxIPCgdDb250ZW50GAEgAygCInQKC1N0cmF0ZWd5RHRvEhEKCU5vZGVJ",
            "bmRleBgBIAEoBRIPCgdSdW5vdXRzGAIgASgJEhAKCElzTG9ja2VkGAMgASgI",
            "Eh8KB0NvbnRlbnQYBCADKAsyDi5Mb2NhbFJhbmdlRHRvEg4KBk5vZGVJZBgF",
            "IAEoCSJDCg9BZGRVcEJ1aWxkZXJEdG8SMAoKT3BlcmF0aW9ucxgBIAMoCzIc",
            "LkFkZFVwQnVpbGRlckR0b09wZXJhdGlvbkR0byJcChtBZGRVcEJ1aWxkZXJE",
            "dG9PcGVyYXRpb25EdG8SDwoHU291cmNlcxgBIAMoBRIOCgZUYXJnZXQYAiAB",
            "KAUSDAoETm9kZRgDIAEoBRIOCgZJc0hlcm8YBCABKAgiSAoXQ2ZyQ2FsY3Vs",
            "YXRvckJ1aWxkZXJEdG8SLQoIQnVpbGRlcnMYASADKAsyGy5TdHJlZXRDYWxj",
            "dWxhdG9yQnVpbGRlckR0byJECg9TdHJ1Y3R1cmVFdnNEdG8SFwoCSVAYASAD",
            "KAsyCy5QYWlyX0Zsb2F0EhgKA09PUBgCIAMoCzILLlBhaXJfRmxvYXQiQwoM",
            "Q2ZyU3RhdGljRHRvEjMKEUNhbGN1bGF0b3JCdWlsZGVyGAEgASgLMhguQ2Zy",
            "Q2FsY3VsYXRvckJ1aWxkZXJEdG8iJgoIRW50cnlEdG8SCwoDS2V5GAEgASgF",
            "Eg0KBVZhbHVlGAIgASgFIqEBChhFdmFsdWF0ZUxlYXZlc0J1aWxkZXJEdG8S",
            "RQoWQ29uZnJvbnRhdGlvbk9wZXJhdGlvbhgBIAEoCzIlLkV2YWx1YXRlTGVh",
            "dmVzQnVpbGRlckR0b09wZXJhdGlvbkR0bxI+Cg9TdGF0aWNPcGVyYXRpb24Y",
            "AiABKAsyJS5FdmFsdWF0ZUxlYXZlc0J1aWxkZXJEdG9PcGVyYXRpb25EdG8i",
            "xQEKJEV2YWx1YXRlTGVhdmVzQnVpbGRlckR0b09wZXJhdGlvbkR0bxIwChFJ",
            "bnN0cnVjdGlvbnNCYXNpYxgBIAMoCzIVLkNvbmZyb250YXRpb25NZXRhRHRv",
            "EjgKEUluc3RydWN0aW9uc0V4dHJhGAIgAygLMh0uQ29uZnJvbnRhdGlvbk1l",
            "dGFFeHRlbmRlZER0bxIYCgVPd25lchgDIAEoDjIJLk93bmVyRHRvEhcKD0lz",
            "Q29uZnJvbnRhdGlvbhgEIAEoCCJJChJNdWx0aXBseUJ1aWxkZXJEdG8SMwoK",
            "T3BlcmF0aW9ucxgBIAMoCzIfLk11bHRpcGx5QnVpbGRlckR0b09wZXJhdGlv",
            "bkR0byJfCh5NdWx0aXBseUJ1aWxkZXJEdG9PcGVyYXRpb25EdG8SDgoGU291",
            "cmNlGAEgASgFEg8KB1RhcmdldHMYAiADKAUSDAoETm9kZRgDIAEoBRIOCgZP",
            "ZmZzZXQYBCABKA0iUwoUUGFpcl9BZGRVcEJ1aWxkZXJEdG8SHAoCSVAYASAB",
            "KAsyEC5BZGRVcEJ1aWxkZXJEdG8SHQoDT09QGAIgASgLMhAuQWRkVXBCdWls",
            "ZGVyRHRvIm4KHVBhaXJfRXZhbHVhdGVMZWF2ZXNCdWlsZGVyRHRvEiUKAklQ",
            "GAEgASgLMhkuRXZhbHVhdGVMZWF2ZXNCdWlsZGVyRHRvEiYKA09PUBgCIAEo",
            "CzIZLkV2YWx1YXRlTGVhdmVzQnVpbGRlckR0byJcChdQYWlyX011bHRpcGx5",
            "QnVpbGRlckR0bxIfCgJJUBgBIAEoCzITLk11bHRpcGx5QnVpbGRlckR0bxIg",
            "CgNPT1AYAiABKAsyEy5NdWx0aXBseUJ1aWxkZXJEdG8iXAoXUGFpcl9TdHJl",
            "ZXRDb250YWluZXJEdG8SHwoCSVAYASABKAsyEy5TdHJlZXRDb250YWluZXJE",
            "dG8SIAoDT09QGAIgASgLMhMuU3RyZWV0Q29udGFpbmVyRHRvIvUBChpTdHJl",
            "ZXRDYWxjdWxhdG9yQnVpbGRlckR0bxIYCgVQaGFzZRgBIAEoDjIJLlBoYXNl",
            "RHRvEjMKB1N0b3JhZ2UYAiABKAsyIi5TdHJlZXRDYWxjdWxhdG9yU3RvcmFn",
            "ZUJ1aWxkZXJEdG8SKgoITXVsdGlwbHkYAyABKAsyGC5QYWlyX011bHRpcGx5",
            "QnVpbGRlckR0bxI2Cg5FdmFsdWF0ZUxlYXZlcxgEIAEoCzIeLlBhaXJfRXZh",
            "bHVhdGVMZWF2ZXNCdWlsZGVyRHRvEiQKBUFkZFVwGAUgASgLMhUuUGFpcl9B",
            "ZGRVcEJ1aWxkZXJEdG8ivgEKIVN0cmVldENhbGN1bGF0b3JTdG9yYWdlQnVp",
            "bGRlckR0bxIYCgVQaGFzZRgBIAEoDjIJLlBoYXNlRHRvEjYKFEN1bXVsYXRp",
            "dmVDb250YWluZXJzGAIgASgLMhguUGFpcl9TdHJlZXRDb250YWluZXJEdG8S",
            "NAoXQ291bnRlcmZhY3R1YWxDb250YWluZXIYAyABKAsyEy5TdHJlZXRDb250",
            "YWluZXJEdG8SEQoJTm9kZUNvdW50GAQgASgFIsIBChJTdHJlZXRDb250YWlu",
            "ZXJEdG8SGAoFUGhhc2UYASABKA4yCS5QaGFzZUR0bxIdCgVPd25lchgCIAEo",
            "DjIJLk93bmVyRHRvSACIAQESEQoJU3RhdGljU2V0GAMgAygFEhgKEENvbmZy",
            "b250YXRpb25TZXQYBCADKAUSDwoHRHJhd1NldBgFIAMoBRIPCgdSb290U2V0",
            "GAYgAygFEhoKB1N0b3JhZ2UYByADKAsyCS5FbnRyeUR0b0IICgZfT3duZXIi",
            "QgoUQ29uZnJvbnRhdGlvbk1ldGFEdG8SDgoGU291cmNlGAEgASgFEg4KBlRh",
            "cmdldBgCIAEoBRIKCgJFdhgDIAEoAiJ2ChxDb25mcm9udGF0aW9uTWV0YUV4",
            "dGVuZGVkRHRvEg4KBlNvdXJjZRgBIAEoBRIOCgZUYXJnZXQYAiABKAUSEgoK",
            "RGVsdGFXaW5FdhgDIAEoAhITCgtEZWx0YUxvc2VFdhgEIAEoAhINCgVUaWVF",
            "dhgFIAEoAiJKChhDZnJTdGF0aWNCdWlsZGVyRHRvQXJyYXkSLgoQQ2ZyU3Rh",
            "dGljQnVpbGRlchgBIAMoCzIULkNmclN0YXRpY0J1aWxkZXJEdG8iiwIKE0Nm",
            "clN0YXRpY0J1aWxkZXJEdG8SKgoOUG9ja2V0c0RlY29kZXIYASABKAsyEi5Q",
            "b2NrZXRzRGVjb2RlckR0bxIoCg1TdHJ1Y3R1cmVUcmVlGAIgASgLMhEuU3Ry",
            "dWN0dXJlVHJlZUR0bxIdCgdFdnNCYXNlGAMgASgLMgwuUGFpcl9Eb3VibGUS",
            "HAoGRXZzV2luGAQgASgLMgwuUGFpcl9Eb3VibGUSHAoGRXZzUHJlGAUgASgL",
            "MgwuUGFpcl9Eb3VibGUSJgoMU3RydWN0dXJlRXZzGAYgASgLMhAuU3RydWN0",
            "dXJlRXZzRHRvEhsKE0V4cGxvaXRhYmlsaXR5U2NhbGUYByABKAEiVgoZUGFp",
            "cl9BcnJheV9TdGFydGVyRGF0YUR0bxIbCgJJUBgBIAMoCzIPLlN0YXJ0ZXJE",
            "YXRhRHRvEhwKA09PUBgCIAMoCzIPLlN0YXJ0ZXJEYXRhRHRvIicKDFBhaXJf",
            "U3RyaW5ncxIKCgJJUBgBIAMoCRILCgNPT1AYAiADKAkiJgoLUGFpcl9Eb3Vi",
            "bGUSCgoCSVAYASABKAESCwoDT09QGAIgASgBIiUKClBhaXJfRmxvYXQSCgoC",
            "SVAYASABKAISCwoDT09QGAIgASgCIkoKEVBhaXJfUmFuZ2VUcmVlRHRvEhkK",
            "AklQGAEgASgLMg0uUmFuZ2VUcmVlRHRvEhoKA09PUBgCIAEoCzINLlJhbmdl",
            "VHJlZUR0byJoChFQb2NrZXRzRGVjb2RlckR0bxIeCgdQb2NrZXRzGAEgASgL",
            "Mg0uUGFpcl9TdHJpbmdzEjMKD1N0YXJ0ZXJzTWFwcGluZxgCIAEoCzIaLlBh",
            "aXJfQXJyYXlfU3RhcnRlckRhdGFEdG8iPgoMUmFuZ2VOb2RlRHRvEg0KBUlu",
            "ZGV4GAEgASgFEg0KBU1ldGFzGAIgAygFEhAKCENoaWxkcmVuGAMgAygFIloK",
            "DFJhbmdlVHJlZUR0bxIcCgVOb2RlcxgBIAMoCzINLlJhbmdlTm9kZUR0bxIS",
            "CgpOb2Rlc0NvdW50GAIgASgFEhgKBU93bmVyGAMgASgOMgkuT3duZXJEdG8i",
            "NQoOU3RhcnRlckRhdGFEdG8SDAoETmFtZRgBIAEoCRIVCg1Qb2NrZXRJbmRp",
            "Y2VzGAIgAygFIoMCChBTdHJ1Y3R1cmVOb2RlRHRvEg0KBUluZGV4GAEgASgF",
            "EhAKCENoaWxkcmVuGAIgAygFEhgKBVBoYXNlGAMgASgOMgkuUGhhc2VEdG8S",
            "HQoFT3duZXIYBCABKA4yCS5Pd25lckR0b0gAiAEBEh8KBFR5cGUYBSABKA4y",
            "ES5TdHJ1Y3R1cmVUeXBlRHRvEiUKClBhcmVudFR5cGUYBiABKA4yES5TdHJ1",
            "Y3R1cmVUeXBlRHRvEgwKBENvZGUYByABKAkSEgoKQWN0aW9uQ29kZRgIIAEo",
            "CRIMCgRCZXRzGAkgAygBEhMKC0NyZWF0ZWRXaXRoGAogASgJQggKBl9Pd25l",
            "ciJcChBTdHJ1Y3R1cmVUcmVlRHRvEiAKBU5vZGVzGAEgAygLMhEuU3RydWN0",
            "dXJlTm9kZUR0bxImCgpSYW5nZVRyaWVzGAIgASgLMhIuUGFpcl9SYW5nZVRy",
            "ZWVEdG8i1wIKB01ldGFEdG8SDwoHVmVyc2lvbhgBIAEoCRINCgVJbnRybxgC",
            "IAEoCRIMCgROYW1lGAMgASgJEhcKD0NvbXBvdW5kS2V5SnNvbhgEIAEoCRIM",
            "CgRUaW1lGAUgASgFEg8KB0NvbXBhY3QYBiABKAgSEgoKTm9ybWFsaXplZBgH",
            "IAEoCBIVCg1IYWxmUHJlY2lzaW9uGAggASgIEhIKCkNvbXByZXNzZWQYCSAB",
            "KAgSKwoHQ3JlYXRlZBgKIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5UaW1lc3Rh",
            "bXASFgoOTWVtb3J5UmVxdWlyZWQYCyABKAQSEAoIVHJlZVNpemUYDCABKAUS",
            "KgoORXhwbG9pdGFiaWxpdHkYDSABKAsyEi5FeHBsb2l0YWJpbGl0eUR0bxIO",
            "CgZJZFVzZXIYDiABKAUSFAoMV2l0aFN5bW1ldHJ5GA8gASgIIrEBCg5Tb2x2",
            "ZXJGcmFtZUR0bxIMCgROYW1lGAEgASgJEg8KB1ZlcnNpb24YAiABKAkSMAoR",
            "U3RyYXRlZ3lDb250YWluZXIYAyABKAsyFS5TdHJhdGVneUNvbnRhaW5lckR0",
            "bxIaCgZCYWNrdXAYBCABKAsyCi5CYWNrdXBEdG8SMgoSUml2ZXJSdW5vdXRz",
            "QmFja3VwGAUgASgLMhYuUml2ZXJSdW5vdXRzQmFja3VwRHRvIkYKFFN0cmF0",
            "ZWd5Q29udGFpbmVyRHRvEi4KB0VudHJpZXMYASADKAsyHS5TdHJhdGVneUNv",
            "bnRhaW5lclN0cmF0ZWd5RHRvImMKHFN0cmF0ZWd5Q29udGFpbmVyU3RyYXRl",
            "Z3lEdG8SEQoJTm9kZUluZGV4GAEgASgFEg8KB1J1bm91dHMYAiABKAkSDwoH",
            "Q29udGVudBgDIAMoAhIOCgZOb2RlSWQYBCABKAkiOAoJQmFja3VwRHRvEisK",
            "D0NvdW50ZXJmYWN0dWFscxgBIAMoCzISLkNvdW50ZXJmYWN0dWFsRHRvInIK",
            "EUNvdW50ZXJmYWN0dWFsRHRvEhEKCU5vZGVJbmRleBgBIAEoBRIYCgVPd25l",
            "chgCIAEoDjIJLk93bmVyRHRvEg8KB1J1bm91dHMYAyABKAkSDwoHQ29udGVu",
            "dBgEIAMoAhIOCgZOb2RlSWQYBSABKAkiNAoVUml2ZXJSdW5vdXRzQmFja3Vw",
            "RHRvEhsKBERhdGEYASADKAsyDS5SaXZlckRhdGFEdG8ihwEKDFJpdmVyRGF0",
            "YUR0bxIPCgdSdW5vdXRzGAEgASgJEh4KAklwGAIgAygLMhIuUml2ZXJEYXRh",
            "UG9pbnREdG8SHwoDT29wGAMgAygLMhIuUml2ZXJEYXRhUG9pbnREdG8SJQoK",
            "U3RyYXRlZ2llcxgEIAMoCzIRLlJpdmVyU3RyYXRlZ3lEdG8iKQoQUml2ZXJT",
            "dHJhdGVneUR0bxIVCg1Qcm9iYWJpbGl0aWVzGAEgAygCIlIKEVJpdmVyRGF0",
            "YVBvaW50RHRvEhEKCU5vZGVJbmRleBgBIAEoBRIKCgJFdhgCIAEoAhIOCgZF",
            "cXVpdHkYAyABKAISDgoGTm9kZUlkGAQgASgJIpcBChFFeHBsb2l0YWJpbGl0",
            "eUR0bxIrCgdDb250ZW50GAEgASgLMhouUGFpcl9FeHBsb2l0YWJpbGl0eVBv",
            "aW50cxINCgVTY2FsZRgCIAEoARIMCgRUaW1lGAMgASgCEhEKBElwRXYYBCAB",
            "KAFIAIgBARISCgVPb3BFdhgFIAEoAUgBiAEBQgcKBV9JcEV2QggKBl9Pb3BF",
            "diJiChlQYWlyX0V4cGxvaXRhYmlsaXR5UG9pbnRzEiEKAklwGAEgASgLMhUu",
            "RXhwbG9pdGFiaWxpdHlQb2ludHMSIgoDT29wGAIgASgLMhUuRXhwbG9pdGFi",
            "aWxpdHlQb2ludHMiPQoURXhwbG9pdGFiaWxpdHlQb2ludHMSJQoHQ29udGVu",
            "dBgBIAMoCzIULkV4cGxvaXRhYmlsaXR5UG9pbnQidgoTRXhwbG9pdGFiaWxp",
            "dHlQb2ludBIOCgZQb2NrZXQYASABKAkSCgoCQ3YYAiABKAESDgoGQmVzdEN2",
            "GAMgASgBEg0KBURlbHRhGAQgASgBEg4KBldlaWdodBgFIAEoARIUCgxJbml0",
            "aWFsUmFuZ2UYBiABKAEiGwoLU2Vzc2lvbkpzb24SDAoESnNvbhgBIAEoCSob",
            "CghPd25lckR0bxIGCgJJUBAAEgcKA09PUBABKkQKCFBoYXNlRHRvEgsKB1By",
            "ZWZsb3AQABIICgRGbG9wEAESCAoEVHVybhACEgkKBVJpdmVyEAMSDAoIRmlu",
            "aXNoZWQQBCpaChBTdHJ1Y3R1cmVUeXBlRHRvEggKBFplcm8QABIJCgVSYW5n",
            "ZRABEggKBERyYXcQAhIRCg1Db25mcm9udGF0aW9uEAMSCgoGU3RhdGljEAQS",
            "CAoEU3R1YhAFQhqqAhdEb21haW4uSW50ZXJuYWxBcGkuSW1wbGIGcHJvdG8z"));
      // FromGeneratedCode parses the bytes and resolves the file's imports against the dependency
      // array. Here that array holds only TimestampReflection.Descriptor, so a message that refers
      // to another .proto file needs its descriptor added there. The GeneratedClrTypeInfo table is
      // matched to the descriptor by position, not by name. The enum array gives OwnerDto,
      // PhaseDto and StructureTypeDto in that order. The null that follows it means the file
      // declares no extensions. The message array must follow the file's message declaration
      // order, from AccessorCacheDto through SessionJson. Each entry passes the CLR type, its
      // static Parser and the property names in field order. The trailing nulls mean no oneofs are
      // named, except where a fourth argument is given, and no nested messages or enums.
      // StreetContainerDto and StructureNodeDto name Owner as a oneof property, and
      // ExploitabilityDto names both IpEv and OopEv. Reordering entries or names without
      // regenerating the bytes mismatches the reflection metadata.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Domain.InternalApi.Impl.OwnerDto), typeof(global::Domain.InternalApi.Impl.PhaseDto), typeof(global::Domain.InternalApi.Impl.StructureTypeDto), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.AccessorCacheDto), global::Domain.InternalApi.Impl.AccessorCacheDto.Parser, new[]{ "TaskJson", "Runouts", "Cumulatives", "Weights", "Equities", "Counterfactuals", "Strategies", "WithSymmetry", "SuitMapper" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.AccessorCacheEntryDto), global::Domain.InternalApi.Impl.AccessorCacheEntryDto.Parser, new[]{ "NodeIndex", "Owner", "Runouts", "Content", "NodeId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.LocalRangeDto), global::Domain.InternalApi.Impl.LocalRangeDto.Parser, new[]{ "Content" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.StrategyDto), global::Domain.InternalApi.Impl.StrategyDto.Parser, new[]{ "NodeIndex", "Runouts", "IsLocked", "Content", "NodeId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.AddUpBuilderDto), global::Domain.InternalApi.Impl.AddUpBuilderDto.Parser, new[]{ "Operations" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.AddUpBuilderDtoOperationDto), global::Domain.InternalApi.Impl.AddUpBuilderDtoOperationDto.Parser, new[]{ "Sources", "Target", "Node", "IsHero" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.CfrCalculatorBuilderDto), global::Domain.InternalApi.Impl.CfrCalculatorBuilderDto.Parser, new[]{ "Builders" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.StructureEvsDto), global::Domain.InternalApi.Impl.StructureEvsDto.Parser, new[]{ "IP", "OOP" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.CfrStaticDto), global::Domain.InternalApi.Impl.CfrStaticDto.Parser, new[]{ "CalculatorBuilder" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.EntryDto), global::Domain.InternalApi.Impl.EntryDto.Parser, new[]{ "Key", "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.EvaluateLeavesBuilderDto), global::Domain.InternalApi.Impl.EvaluateLeavesBuilderDto.Parser, new[]{ "ConfrontationOperation", "StaticOperation" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.EvaluateLeavesBuilderDtoOperationDto), global::Domain.InternalApi.Impl.EvaluateLeavesBuilderDtoOperationDto.Parser, new[]{ "InstructionsBasic", "InstructionsExtra", "Owner", "IsConfrontation" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.MultiplyBuilderDto), global::Domain.InternalApi.Impl.MultiplyBuilderDto.Parser, new[]{ "Operations" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.MultiplyBuilderDtoOperationDto), global::Domain.InternalApi.Impl.MultiplyBuilderDtoOperationDto.Parser, new[]{ "Source", "Targets", "Node", "Offset" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.Pair_AddUpBuilderDto), global::Domain.InternalApi.Impl.Pair_AddUpBuilderDto.Parser, new[]{ "IP", "OOP" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.Pair_EvaluateLeavesBuilderDto), global::Domain.InternalApi.Impl.Pair_EvaluateLeavesBuilderDto.Parser, new[]{ "IP", "OOP" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.Pair_MultiplyBuilderDto), global::Domain.InternalApi.Impl.Pair_MultiplyBuilderDto.Parser, new[]{ "IP", "OOP" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.Pair_StreetContainerDto), global::Domain.InternalApi.Impl.Pair_StreetContainerDto.Parser, new[]{ "IP", "OOP" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.StreetCalculatorBuilderDto), global::Domain.InternalApi.Impl.StreetCalculatorBuilderDto.Parser, new[]{ "Phase", "Storage", "Multiply", "EvaluateLeaves", "AddUp" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.StreetCalculatorStorageBuilderDto), global::Domain.InternalApi.Impl.StreetCalculatorStorageBuilderDto.Parser, new[]{ "Phase", "CumulativeContainers", "CounterfactualContainer", "NodeCount" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.StreetContainerDto), global::Domain.InternalApi.Impl.StreetContainerDto.Parser, new[]{ "Phase", "Owner", "StaticSet", "ConfrontationSet", "DrawSet", "RootSet", "Storage" }, new[]{ "Owner" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.ConfrontationMetaDto), global::Domain.InternalApi.Impl.ConfrontationMetaDto.Parser, new[]{ "Source", "Target", "Ev" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.ConfrontationMetaExtendedDto), global::Domain.InternalApi.Impl.ConfrontationMetaExtendedDto.Parser, new[]{ "Source", "Target", "DeltaWinEv", "DeltaLoseEv", "TieEv" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.CfrStaticBuilderDtoArray), global::Domain.InternalApi.Impl.CfrStaticBuilderDtoArray.Parser, new[]{ "CfrStaticBuilder" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.CfrStaticBuilderDto), global::Domain.InternalApi.Impl.CfrStaticBuilderDto.Parser, new[]{ "PocketsDecoder", "StructureTree", "EvsBase", "EvsWin", "EvsPre", "StructureEvs", "ExploitabilityScale" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.Pair_Array_StarterDataDto), global::Domain.InternalApi.Impl.Pair_Array_StarterDataDto.Parser, new[]{ "IP", "OOP" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.Pair_Strings), global::Domain.InternalApi.Impl.Pair_Strings.Parser, new[]{ "IP", "OOP" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.Pair_Double), global::Domain.InternalApi.Impl.Pair_Double.Parser, new[]{ "IP", "OOP" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.Pair_Float), global::Domain.InternalApi.Impl.Pair_Float.Parser, new[]{ "IP", "OOP" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.Pair_RangeTreeDto), global::Domain.InternalApi.Impl.Pair_RangeTreeDto.Parser, new[]{ "IP", "OOP" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.PocketsDecoderDto), global::Domain.InternalApi.Impl.PocketsDecoderDto.Parser, new[]{ "Pockets", "StartersMapping" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.RangeNodeDto), global::Domain.InternalApi.Impl.RangeNodeDto.Parser, new[]{ "Index", "Metas", "Children" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.RangeTreeDto), global::Domain.InternalApi.Impl.RangeTreeDto.Parser, new[]{ "Nodes", "NodesCount", "Owner" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.StarterDataDto), global::Domain.InternalApi.Impl.StarterDataDto.Parser, new[]{ "Name", "PocketIndices" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.StructureNodeDto), global::Domain.InternalApi.Impl.StructureNodeDto.Parser, new[]{ "Index", "Children", "Phase", "Owner", "Type", "ParentType", "Code", "ActionCode", "Bets", "CreatedWith" }, new[]{ "Owner" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.StructureTreeDto), global::Domain.InternalApi.Impl.StructureTreeDto.Parser, new[]{ "Nodes", "RangeTries" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.MetaDto), global::Domain.InternalApi.Impl.MetaDto.Parser, new[]{ "Version", "Intro", "Name", "CompoundKeyJson", "Time", "Compact", "Normalized", "HalfPrecision", "Compressed", "Created", "MemoryRequired", "TreeSize", "Exploitability", "IdUser", "WithSymmetry" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.SolverFrameDto), global::Domain.InternalApi.Impl.SolverFrameDto.Parser, new[]{ "Name", "Version", "StrategyContainer", "Backup", "RiverRunoutsBackup" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.StrategyContainerDto), global::Domain.InternalApi.Impl.StrategyContainerDto.Parser, new[]{ "Entries" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.StrategyContainerStrategyDto), global::Domain.InternalApi.Impl.StrategyContainerStrategyDto.Parser, new[]{ "NodeIndex", "Runouts", "Content", "NodeId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.BackupDto), global::Domain.InternalApi.Impl.BackupDto.Parser, new[]{ "Counterfactuals" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.CounterfactualDto), global::Domain.InternalApi.Impl.CounterfactualDto.Parser, new[]{ "NodeIndex", "Owner", "Runouts", "Content", "NodeId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.RiverRunoutsBackupDto), global::Domain.InternalApi.Impl.RiverRunoutsBackupDto.Parser, new[]{ "Data" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.RiverDataDto), global::Domain.InternalApi.Impl.RiverDataDto.Parser, new[]{ "Runouts", "Ip", "Oop", "Strategies" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.RiverStrategyDto), global::Domain.InternalApi.Impl.RiverStrategyDto.Parser, new[]{ "Probabilities" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.RiverDataPointDto), global::Domain.InternalApi.Impl.RiverDataPointDto.Parser, new[]{ "NodeIndex", "Ev", "Equity", "NodeId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.ExploitabilityDto), global::Domain.InternalApi.Impl.ExploitabilityDto.Parser, new[]{ "Content", "Scale", "Time", "IpEv", "OopEv" }, new[]{ "IpEv", "OopEv" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.Pair_ExploitabilityPoints), global::Domain.InternalApi.Impl.Pair_ExploitabilityPoints.Parser, new[]{ "Ip", "Oop" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.ExploitabilityPoints), global::Domain.InternalApi.Impl.ExploitabilityPoints.Parser, new[]{ "Content" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.ExploitabilityPoint), global::Domain.InternalApi.Impl.ExploitabilityPoint.Parser, new[]{ "Pocket", "Cv", "BestCv", "Delta", "Weight", "InitialRange" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Domain.InternalApi.Impl.SessionJson), global::Domain.InternalApi.Impl.SessionJson.Parser, new[]{ "Json" }, null, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
