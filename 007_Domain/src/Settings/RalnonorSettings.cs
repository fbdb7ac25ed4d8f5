/*
 * Builds one immutable settings object from the "Ralnonor" configuration section, applying a
 * hard-coded default whenever a key is absent. Create(IConfigurationRoot, EnvironmentSettings?)
 * does the reading. Most keys are parsed by hand from the raw indexer, and the rest go through a
 * ConfigurationAccess helper with OrElse defaults. Create() and CreatePure() each cache one
 * instance built from a different configuration source. ToClientSettings derives a copy with
 * client-side overrides taken from the machine, a separate optional JSON file and a file beside
 * the executable.
 */
#region

using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.Extensions.Configuration;
using Utilities;
using Utilities.Collection;
using Utilities.Stopwatch;
using Utilities.Strings;
using UtilitiesNative.Common;
using UtilitiesNative.Environment;
using Environment = System.Environment;

#endregion

namespace Domain.Settings;

/// <summary>
/// Every property is required and init-only, so an object initializer outside Create must set all
/// of them. ToClientSettings relies on record `with` to copy this instance and change only a few
/// values.
/// </summary>
public record RalnonorSettings
{
	/// <summary>
	/// Both constants equal "Ralnonor", because nameof(Ralnonor) yields the constant's own name.
	/// The hand-built keys and the ConfigurationAccess prefix therefore read the same section.
	/// </summary>
	const string Ralnonor = "Ralnonor", Prefix = nameof(Ralnonor);

	public required Duration TrainLimit { get; init; }
	public required string? StoragePath { get; init; }
	public required string? RangesStoragePath { get; init; }
	public required string? TablesPath { get; init; }
	/// <summary>
	/// Create assigns a plain int here, so ThreadLimit must convert implicitly from int.
	/// </summary>
	public required ThreadLimit ThreadLimit { get; init; }
	public required int OsThreadReserve { get; init; }
	public required string? InternalApiUrl { get; init; }
	public required int ActiveSolversLimit { get; init; }

	public required int AllSolversLimit { get; init; }

	public required int RecentHistoryLimit { get; init; }

	public required Duration SolutionStopTimeout { get; init; }

	public required Duration SolutionCancelTimeout { get; init; }

	public required string? UserServiceApiUrl { get; init; }

	public required int StructureTreeSizeLimit { get; init; }

	/// <summary>
	/// Stays null both when the key is missing and when it is present but empty.
	/// </summary>
	public required ulong? StructureSizeOfLimit { get; init; }

	public required bool IsBackend { get; init; }

	public required int BackendStructureTreeCacheSize { get; init; }
	public required bool IsStableCalculationEngine { get; init; }
	public required Duration MemoryCheckPeriod { get; init; }
	public required bool IsAboveNormalPriority { get; init; }

	public required Duration SessionsInvalidationCheckPeriod { get; init; }

	public required Duration ClientSessionsInvalidationCheckPeriod { get; init; }

	public required Duration ClientSessionsInvalidationDuration { get; init; }

	public required string? PokerParserApiUrl { get; init; }

	public required int MaxPlayersOnTable { get; init; }
	public required int MaxPlayersOnTournament { get; init; }

	public required bool ExternalConfigsEnabled { get; init; }
	public required bool SuitSymmetry { get; init; }


	public required bool AllowExceptionsReporting { get; init; }

	/// <summary>
	/// Lazy, so the three JSON files are read only on the first Create() call, relative to the
	/// current directory at that moment. Every later call returns that same instance even if the
	/// files change. Each file is optional, so a missing one does not throw. For a key set in
	/// several files, the file added later wins.
	/// </summary>
	static readonly Lazy<RalnonorSettings> defaultInstance
		= new(() => Create(
			       new ConfigurationBuilder().SetBasePath(Directory.GetCurrentDirectory())
			                                 .AddJsonFile("appsettings.json", true)
			                                 .AddJsonFile("appsettings.Development.json", true)
			                                 .AddJsonFile("appsettings.Test.json", true)
			                                 .Build(),
			       EnvironmentSettings.Create()
			      ));



	/// <summary>
	/// With no providers, every indexer lookup returns null, so each hand-parsed value keeps its
	/// default. Passing null environment settings leaves no cache path to fall back on for the
	/// storage paths.
	/// </summary>
	static readonly Lazy<RalnonorSettings> pureInstance
		= new(() =>
		      {
			      // Create an empty configuration root
			      var emptyConfigurationRoot =
				      new ConfigurationRoot(System.Array.Empty<IConfigurationProvider>());

			      // Create RalnonorSettings with defaults
			      return Create(emptyConfigurationRoot, null);
		      });


	/// <summary>
	/// Returns the shared cached instance, not a new object per call.
	/// </summary>
	public static RalnonorSettings Create() => defaultInstance.Value;

	public static RalnonorSettings CreatePure() => pureInstance.Value;

	/// <summary>
	/// Each key is read under the "Ralnonor" section. A missing key keeps the default written
	/// next to it. A key that is present but malformed throws from the Parse call instead of
	/// falling back.
	/// </summary>
	public static RalnonorSettings Create(IConfigurationRoot configuration,
	                                         EnvironmentSettings? environmentSettings)
	{
		// Create ConfigurationAccess with the same configuration
		var configAccess = new ConfigurationAccess(configuration, Prefix);

		// The colon is the configuration section separator, so this reads the TrainLimit key
		// nested under the Ralnonor section.
		var trainLimitString = configuration[$"{nameof(Ralnonor)}:{nameof(TrainLimit)}"];

		// Default of 2 minutes, kept only when the key is absent.
		var trainLimit = Duration.Create(2, TimeUnit.Minutes);

		if (trainLimitString is not null)
		{
			trainLimit = Duration.Parse(trainLimitString);
		}

		var threadLimitString = configuration[$"{nameof(Ralnonor)}:{nameof(ThreadLimit)}"];

		// 0 is the value used when ThreadLimit is not configured. It is converted to ThreadLimit below.
		var threadLimit = 0;

		if (threadLimitString is not null)
		{
			// Invariant culture means group separators or locale digits are rejected. Non-numeric
			// text throws FormatException, and a value outside the int range throws
			// OverflowException.
			threadLimit = int.Parse(threadLimitString, CultureInfo.InvariantCulture);
		}

		// OsThreadReserve
		var osThreadReserveString = configuration[$"{nameof(Ralnonor)}:{nameof(OsThreadReserve)}"];
		var osThreadReserve = 0;

		if (osThreadReserveString is not null)
		{
			osThreadReserve = int.Parse(osThreadReserveString, CultureInfo.InvariantCulture);
		}

		// InternalApiUrl
		var internalApiUrl = configuration[$"{nameof(Ralnonor)}:{nameof(InternalApiUrl)}"];

		// ActiveSolversLimit
		var activeSolversLimitString
			= configuration[$"{nameof(Ralnonor)}:{nameof(ActiveSolversLimit)}"];

		// At most one active solver unless configured.
		var activeSolversLimit = 1;

		if (activeSolversLimitString is not null)
		{
			activeSolversLimit = int.Parse(activeSolversLimitString, CultureInfo.InvariantCulture);
		}

		// AllSolversLimit
		var allSolversLimitString = configuration[$"{nameof(Ralnonor)}:{nameof(AllSolversLimit)}"];

		// Defaults to 10.
		var allSolversLimit = 10;

		if (allSolversLimitString is not null)
		{
			allSolversLimit = int.Parse(allSolversLimitString, CultureInfo.InvariantCulture);
		}

		// RecentHistoryLimit
		var recentHistoryLimitString
			= configuration[$"{nameof(Ralnonor)}:{nameof(RecentHistoryLimit)}"];

		// Defaults to 10.
		var recentHistoryLimit = 10;

		if (recentHistoryLimitString is not null)
		{
			recentHistoryLimit = int.Parse(recentHistoryLimitString, CultureInfo.InvariantCulture);
		}

		// SolutionStopTimeout
		var solutionStopTimeoutString
			= configuration[$"{nameof(Ralnonor)}:{nameof(SolutionStopTimeout)}"];

		// Defaults to one minute.
		var solutionStopTimeout = Duration.Create(1, TimeUnit.Minutes);

		if (solutionStopTimeoutString is not null)
		{
			solutionStopTimeout = Duration.Parse(solutionStopTimeoutString);
		}

		// SolutionCancelTimeout
		var solutionCancelTimeoutString
			= configuration[$"{nameof(Ralnonor)}:{nameof(SolutionCancelTimeout)}"];

		// Defaults to two minutes, twice the stop timeout's default.
		var solutionCancelTimeout = Duration.Create(2, TimeUnit.Minutes);

		if (solutionCancelTimeoutString is not null)
		{
			solutionCancelTimeout = Duration.Parse(solutionCancelTimeoutString);
		}

		// UserServiceApiUrl
		var userServiceApiUrl = configuration[$"{nameof(Ralnonor)}:{nameof(UserServiceApiUrl)}"];

		// StructureTreeSizeLimit
		var structureTreeSizeLimitString
			= configuration[$"{nameof(Ralnonor)}:{nameof(StructureTreeSizeLimit)}"];

		// Defaults to 500000.
		var structureTreeSizeLimit = 500000;

		if (structureTreeSizeLimitString is not null)
		{
			structureTreeSizeLimit = int.Parse(structureTreeSizeLimitString, CultureInfo.InvariantCulture);
		}

		// StructureSizeOfLimit
		var structureSizeOfLimitString
			= configuration[$"{nameof(Ralnonor)}:{nameof(StructureSizeOfLimit)}"];

		// Null is the default here, unlike the other numeric settings.
		ulong? structureSizeOfLimit = null;

		if (structureSizeOfLimitString is not null)
		{
			// Unlike the other keys, a present but empty value is treated like an absent one. For
			// example, "" gives null, while "1048576" gives 1048576. Negative text throws, because
			// the type is unsigned.
			structureSizeOfLimit = StringUtil.IsEmpty(structureSizeOfLimitString)
				                       ? null
				                       : ulong.Parse(structureSizeOfLimitString, CultureInfo.InvariantCulture);
		}

		// IsBackend
		var isBackendString = configuration[$"{nameof(Ralnonor)}:{nameof(IsBackend)}"];

		// Defaults to true, so a process is a backend unless configured otherwise or converted by
		// ToClientSettings.
		var isBackend = true;

		if (isBackendString is not null)
		{
			// bool.Parse accepts only "true" or "false", ignoring case and surrounding whitespace.
			// Values such as "1" or "yes" throw FormatException.
			isBackend = bool.Parse(isBackendString);
		}

		var backendStructureTreeCacheSizeString
			= configuration[$"{nameof(Ralnonor)}:{nameof(BackendStructureTreeCacheSize)}"];

		// Defaults to 1000.
		var backendStructureTreeCacheSize = 1000;

		if (backendStructureTreeCacheSizeString is not null)
		{
			backendStructureTreeCacheSize
				= int.Parse(backendStructureTreeCacheSizeString, CultureInfo.InvariantCulture);
		}

		var isStableCalculationEngineString
			= configuration[$"{nameof(Ralnonor)}:{nameof(IsStableCalculationEngine)}"];

		// Defaults to false.
		var isStableCalculationEngine = false;

		if (isStableCalculationEngineString is not null)
		{
			isStableCalculationEngine = bool.Parse(isStableCalculationEngineString);
		}

		// MemoryCheckPeriod
		var memoryCheckPeriodString
			= configuration[$"{nameof(Ralnonor)}:{nameof(MemoryCheckPeriod)}"];

		// Defaults to one second.
		var memoryCheckPeriod = Duration.Create(1, TimeUnit.Seconds);

		if (memoryCheckPeriodString is not null)
		{
			memoryCheckPeriod = Duration.Parse(memoryCheckPeriodString);
		}

		var isAboveNormalPriorityString
			= configuration[$"{nameof(Ralnonor)}:{nameof(IsAboveNormalPriority)}"];

		// Defaults to true.
		var isAboveNormalPriority = true;

		if (isAboveNormalPriorityString is not null)
		{
			isAboveNormalPriority = bool.Parse(isAboveNormalPriorityString);
		}

		var sessionsInvalidationCheckPeriodString
			= configuration[$"{nameof(Ralnonor)}:{nameof(SessionsInvalidationCheckPeriod)}"];

		// Defaults to 30 seconds.
		var sessionsInvalidationCheckPeriod = Duration.Create(30, TimeUnit.Seconds);

		if (sessionsInvalidationCheckPeriodString is not null)
		{
			sessionsInvalidationCheckPeriod = Duration.Parse(sessionsInvalidationCheckPeriodString);
		}


		// An explicit BaseStoragePath key takes precedence. Otherwise the environment's cache path
		// is used, and with neither the optional stays empty.
		Optional<string> baseStoragePathOptional = configAccess.GetValue<string>("BaseStoragePath");

		var baseStoragePath
			= baseStoragePathOptional.OrElse(Optional<string>.OfNullable(environmentSettings?.CachePath));
	
		// Each storage path prefers its own key, then the base path joined with a fixed subfolder,
		// and finally null. For example, BaseStoragePath "/data" with no StoragePath key gives
		// "/data/Storage". The later properties read the same section through configAccess, with
		// defaults of 10 seconds, 1 hour, 10 players, 2500 players, false, true and false.
		return new RalnonorSettings
			  {
				  TrainLimit = trainLimit,
				  StoragePath = (configAccess.GetValue<string>("StoragePath")
				                             .OrElse(baseStoragePath.Select(p => Path.Combine(p, "Storage")))).OrDefault(),
				  RangesStoragePath = (configAccess.GetValue<string>("RangesStoragePath")
				                                   .OrElse(baseStoragePath.Select(p => Path.Combine(p, "Ranges")))).OrDefault(),
				  TablesPath = (configAccess.GetValue<string>("TablesPath")
				                            .OrElse(baseStoragePath.Select(p => Path.Combine(p, "Tables")))).OrDefault(),
				  ThreadLimit = threadLimit,
				  OsThreadReserve = osThreadReserve,
				  InternalApiUrl = internalApiUrl,
				  ActiveSolversLimit = activeSolversLimit,
				  AllSolversLimit = allSolversLimit,
				  RecentHistoryLimit = recentHistoryLimit,
				  SolutionStopTimeout = solutionStopTimeout,
				  SolutionCancelTimeout = solutionCancelTimeout,
				  UserServiceApiUrl = userServiceApiUrl,
				  StructureTreeSizeLimit = structureTreeSizeLimit,
				  StructureSizeOfLimit = structureSizeOfLimit,
				  IsBackend = isBackend,
				  BackendStructureTreeCacheSize = backendStructureTreeCacheSize,
				  IsStableCalculationEngine = isStableCalculationEngine,
				  MemoryCheckPeriod = memoryCheckPeriod,
				  IsAboveNormalPriority = isAboveNormalPriority,
				  SessionsInvalidationCheckPeriod = sessionsInvalidationCheckPeriod,
				  ClientSessionsInvalidationCheckPeriod = configAccess.GetDuration("ClientSessionsInvalidationCheckPeriod").OrElse(Duration.Create(10, TimeUnit.Seconds)),
				  ClientSessionsInvalidationDuration = configAccess.GetDuration("ClientSessionsInvalidationDuration").OrElse(Duration.Create(1, TimeUnit.Hours)),
				  PokerParserApiUrl = (configAccess.GetValue<string>("PokerParserApiUrl")).OrDefault(),
				  MaxPlayersOnTable = configAccess.GetValue<int>("MaxPlayersOnTable").OrElse(10),
				  MaxPlayersOnTournament = configAccess.GetValue<int>("MaxPlayersOnTournament").OrElse(2500),
				  ExternalConfigsEnabled = configAccess.GetValue<bool>("ExternalConfigsEnabled").OrElse(false),
				  SuitSymmetry = configAccess.GetValue<bool>("SuitSymmetry").OrElse(true),
				  AllowExceptionsReporting = configAccess.GetValue<bool>("AllowExceptionsReporting").OrElse(false)
			  };
	}

	/// <summary>
	/// Returns a modified copy and leaves this instance unchanged. Unlike Create(), the optional
	/// JSON file is re-read on every call and is not cached.
	/// </summary>
	public RalnonorSettings ToClientSettings()
	{
		// Build fresh configuration for client settings
		var freshConfiguration = new ConfigurationBuilder()
		                        .SetBasePath(Directory.GetCurrentDirectory())
		                        .AddJsonFile("F3B4D6ED-DFF6-4C86-8E99-947C5E33F452", true)
		                        .Build();

		// Client-specific configuration process
		var threadLimit = ThreadLimit.Min(ThreadLimit, (int)(Environment.ProcessorCount * 0.8));

		// The machine cap truncates toward zero. For example, 10 processors give 8 and 6 give 4. A
		// configured value is combined with the current limit through ThreadLimit.Min rather than
		// replacing it outright.
		var configThreadLimit = freshConfiguration["Ralnonor:ThreadLimit"];
		if (configThreadLimit is not null)
		{
			threadLimit = ThreadLimit.Min(threadLimit, int.Parse(configThreadLimit, CultureInfo.InvariantCulture));
		}

		// The reserve grows to cover the processors left outside the thread limit. For example,
		// with 10 processors, a limit of 8 and a reserve of 0, this gives 2.
		var osThreadReserve = System.Math.Max(OsThreadReserve, Environment.ProcessorCount - threadLimit.Limit);

		var configOsThreadReserve = freshConfiguration["Ralnonor:OsThreadReserve"];
		if (configOsThreadReserve is not null)
		{
			// This assignment replaces the computed reserve outright, so the file can set it below
			// the number of processors left unused.
			osThreadReserve = int.Parse(configOsThreadReserve, CultureInfo.InvariantCulture);
		}

		// Keeps this instance's value unless the client file sets one.
		var suitSymmetry = SuitSymmetry;

		var configSuitSymmetry = freshConfiguration["Ralnonor:SuitSymmetry"];
		if (configSuitSymmetry is not null)
		{
			suitSymmetry = bool.Parse(configSuitSymmetry);
		}

		// Starts from false rather than this instance's value, so a client copy reports exceptions
		// only when the client file enables it.
		var allowExceptionsReporting = false;

		var configExceptionsReporting = freshConfiguration["Ralnonor:AllowExceptionsReporting"];
		if (configExceptionsReporting is not null)
		{
			allowExceptionsReporting = bool.Parse(configExceptionsReporting);
		}

		// Additional client-specific logic
		var storagePath = $"{Environment.GetEnvironmentVariable("HOME")}/Library/Application Support/Postflopizer/storage";

		// The home-based storage path is used only when StoragePath is null. If HOME is unset,
		// interpolation yields an empty prefix and the path begins at "/Library". InternalApiUrl
		// falls back first to the file beside the executable and then to the fixed address.
		// AllSolversLimit is always forced to 4 here.
		return this with
		{
			IsBackend = false,
			InternalApiUrl = InternalApiUrl ?? GetInternalApiUrl() ?? "https://solver-api.example",
			StoragePath = StoragePath ?? storagePath,
			AllSolversLimit = 4,
			ThreadLimit = threadLimit,
			OsThreadReserve = osThreadReserve,
			SuitSymmetry = suitSymmetry,
			AllowExceptionsReporting = allowExceptionsReporting
		};
	}

	/// <summary>
	/// Returns the entire file content as the URL, or null when the file does not exist.
	/// </summary>
	static string? GetInternalApiUrl()
	{
		// Get URL from file
		string? executablePath = Process.GetCurrentProcess()
		                              .MainModule.FileName;

		// The lookup file is resolved next to the running executable, not the current directory.
		string? folder = Path.GetDirectoryName(executablePath);

		string filePath = Path.Combine(folder!, "C93622C9-11B9-42D3-AF3D-E8E8D5C87D1C");

		if (!System.IO.File.Exists(filePath))
		{
			return null;
		}

		// ReadAllText does not trim the content, so a trailing newline in the file stays in the
		// returned URL.
		return System.IO.File.ReadAllText(filePath);
	}

	/// <summary>
	/// Replaces the record's generated ToString with a ToStringHelper chain that pairs values with
	/// their property names.
	/// </summary>
	public override string ToString()
		=> ToStringHelper.Create(nameof(RalnonorSettings))
		          .Add(TrainLimit,
			           nameof(TrainLimit))
		          .Add(StoragePath,
			           nameof(StoragePath))
		          .Add(RangesStoragePath,
			           nameof(RangesStoragePath))
		          .Add(ThreadLimit,
			           nameof(ThreadLimit))
		          .Add(OsThreadReserve,
			           nameof(OsThreadReserve))
		          .Add(InternalApiUrl,
			           nameof(InternalApiUrl))
		          .Add(ActiveSolversLimit,
			           nameof(ActiveSolversLimit))
		          .Add(AllSolversLimit,
			           nameof(AllSolversLimit))
		          .Add(RecentHistoryLimit,
			           nameof(RecentHistoryLimit))
		          .Add(SolutionStopTimeout,
			           nameof(SolutionStopTimeout))
		          .Add(SolutionCancelTimeout,
			           nameof(SolutionCancelTimeout))
		          .Add(UserServiceApiUrl,
			           nameof(UserServiceApiUrl))
		          .Add(StructureTreeSizeLimit,
			           nameof(StructureTreeSizeLimit))
		          .Add(StructureSizeOfLimit,
			           nameof(StructureSizeOfLimit))
		          .Add(IsBackend,
			           nameof(IsBackend))
		          .Add(BackendStructureTreeCacheSize,
			           nameof(BackendStructureTreeCacheSize))
		          .Add(IsStableCalculationEngine,
			           nameof(IsStableCalculationEngine))
		          .Add(MemoryCheckPeriod,
			           nameof(MemoryCheckPeriod))
		          .Add(IsAboveNormalPriority,
			           nameof(IsAboveNormalPriority)).Add(SessionsInvalidationCheckPeriod,
			                                              nameof(SessionsInvalidationCheckPeriod))
		          .Add(ClientSessionsInvalidationCheckPeriod,
			           nameof(ClientSessionsInvalidationCheckPeriod))
		          .Add(ClientSessionsInvalidationDuration,
			           nameof(ClientSessionsInvalidationDuration))
		          .Add(PokerParserApiUrl,
			           nameof(PokerParserApiUrl))
		          .Add(MaxPlayersOnTable,
			           nameof(MaxPlayersOnTable))
		          .Add(MaxPlayersOnTournament,
			           nameof(MaxPlayersOnTournament))
		          .Add(ExternalConfigsEnabled,
			           nameof(ExternalConfigsEnabled))
		          .Add(SuitSymmetry,
			           nameof(SuitSymmetry))
		          .Add(AllowExceptionsReporting,
			           nameof(AllowExceptionsReporting))
		          .ToString();
	
}
