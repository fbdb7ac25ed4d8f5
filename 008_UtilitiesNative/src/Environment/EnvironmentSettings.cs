/*
 * Loads process-wide settings once, when the class is first used, from a key=value properties file
 * in a fixed subfolder of the per-user or machine-wide application data folder. The private
 * constructor looks for the folder, then the file, and returns early if either is missing, which
 * leaves every property at its default. Create hands out the single shared instance. The
 * recognised keys are CachePath, EnvironmentType and ModelServiceUrl; any other keys are ignored.
 */
using System;
using System.IO;
using Utilities.Strings;

namespace UtilitiesNative.Environment;

public class EnvironmentSettings
{
    private const string EnvironmentPropertiesFile = "ralnonor.props";
    private const string DefaultModelServiceUrl = "remote";

    /// <summary>
    /// The static initializer builds this, so the file is read once per process and later edits to
    /// it are not seen.
    /// </summary>
    private static readonly EnvironmentSettings instance = new();

    private EnvironmentSettings()
    {
        var path = MelrarelAppDataPath();

        if (path == null)
        {
            return;
        }

        string environmentFile = Path.Combine(path, EnvironmentPropertiesFile);
        if (!File.Exists(environmentFile))
        {
            // The environment properties file is not found
            return;
        }

        var properties = LoadProperties(environmentFile);

        if (properties.TryGetValue("CachePath", out string? cachePath))
        {
            CachePath = cachePath;
        }

        if (properties.TryGetValue("EnvironmentType", out string? environmentType))
        {
            // Enum.TryParse is case-sensitive here; an unrecognised value leaves EnvironmentType
            // at its enum default instead of failing.
            if (Enum.TryParse(environmentType, out EnvironmentType environment))
            {
                EnvironmentType = environment;
            }
        }

        if (properties.TryGetValue("ModelServiceUrl", out string? modelServiceUrl))
        {
            ModelServiceUrl = modelServiceUrl;
        }
    }

    public string? CachePath { get; }

    public EnvironmentType EnvironmentType { get; }

    /// <summary>
    /// The initializer runs before the constructor body, so "remote" remains only when the file has
    /// no ModelServiceUrl key; a present but empty value becomes an empty string.
    /// </summary>
    public string? ModelServiceUrl { get; } = DefaultModelServiceUrl;

    public static EnvironmentSettings Create() => instance;

    private static string? MelrarelAppDataPath()
    {
        // When dynamic code is not supported, no folder is searched and null is returned, so all
        // settings keep their defaults.
        if (System.Runtime.CompilerServices.RuntimeFeature.IsDynamicCodeSupported)
        {
            var specialComputerFolders  = new List<System.Environment.SpecialFolder>
            {
                System.Environment.SpecialFolder.ApplicationData,
                System.Environment.SpecialFolder.CommonApplicationData
            };

            var missingLocations = new List<string>();
            // The per-user folder is checked first, so it wins when both folders exist.
            foreach (var specialComputerFolder in specialComputerFolders)
            {
                string potentialPath =  Path.Combine(System.Environment.GetFolderPath(specialComputerFolder), "MELRAREL");

                if (Directory.Exists(potentialPath))
                {
                    return potentialPath;
                }

                missingLocations.Add(potentialPath);
            }
        }

        return null;
    }

    private static Dictionary<string, string> LoadProperties(string environmentPath)
    {
        var result = new Dictionary<string, string>();
        using (StreamReader sr = new StreamReader(environmentPath))
        {
            string? line = null;
            while ((line = sr.ReadLine()) != null)
            {
                // Only the first '=' splits the line, so "Url=a=b" gives key "Url" and value
                // "a=b". Nothing is trimmed, so "CachePath = x" stores the key "CachePath " (with
                // a trailing space), which the constructor never matches.
                int i = line.IndexOf('=');
                if (i < 0)
                {
                    continue;
                }

                string key = line[..i];
                string value = line[(i + 1)..];

                // A repeated key keeps the value from its last line.
                result[key] = value;
            }
        }

        return result;
    }

    public override string ToString() =>
        ToStringHelper.Create(this)
            .AddOptional(
                EnvironmentType,
                $"{nameof(EnvironmentType)}")
            .AddOptional(
                CachePath,
                $"{nameof(CachePath)}")
            .AddOptional(
                ModelServiceUrl,
                $"{nameof(ModelServiceUrl)}")
            .ToString();
}
