/*
 * Reads optional typed settings from one configuration section. A missing key gives an empty
 * Optional, a present value is parsed, and parse errors propagate.
 */
using System;
using Utilities.Stopwatch;
using Microsoft.Extensions.Configuration;
using Utilities.Collection;

namespace UtilitiesNative.Common;

public record ConfigurationAccess(IConfigurationRoot Configuration, string Prefix)
{
	public Optional<Duration> GetDuration(string name) =>
		GetValue(name, Duration.Parse);

	public Optional<T> GetValue<T>(string name)
		where T : IParsable<T> => GetValue(name, value => T.Parse(value, null));

	public Optional<T> GetValue<T>(string name, Func<string, T> mapping)
	{
		// Prefix "Db" and name "Timeout" read the key "Db:Timeout".
		var value = Configuration[Prefix + ":" + name];
		if (value == null)
			return Optional.Empty<T>();
		return Optional.Of(mapping(value));
	}
}
