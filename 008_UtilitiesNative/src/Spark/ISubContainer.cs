using System;
using System.Collections.Generic;

namespace UtilitiesNative.Spark
{
	/// <summary>
	/// An entity that offers named sub-containers; Container gathers them from its entities and
	/// builds each one lazily.
	/// </summary>
	public interface ISubContainer : IEnumerable<(string Name, Lazy<IContainer> Container)>
	{
	}
}
