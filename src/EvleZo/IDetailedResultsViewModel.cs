/*
 * Read-only contract for a detailed results view: text header fields, additional results as string
 * maps nested by further string keys, graph component values keyed by name, and per-sample and
 * per-reagent result lists, all built from PowerCollections Pair and Triple types.
 */
using System.Collections.Generic;
using MethodicDescriptionLib;
using Wintellect.PowerCollections;

namespace EvleZo
{
	public interface IDetailedResultsViewModel
	{
		string TaskTitle { get; }
		string TaskTitle2 { get; }
		string DeviceModel { get; }
		string Device { get; }
		string Methodic { get; }
		string Date { get; }
		string Serie { get; }
		string ErrorFlag { get; }
		string Comment { get; }

		/// <summary>
		/// Each entry pairs one sample's info with that sample's own string-keyed results.
		/// </summary>
		List<Pair<SampleDetailedInfo, Dictionary<string, string>>> SampleAdditionalResults { get; }
		List<Pair<SampleDetailedInfo, Dictionary<string, Dictionary<string, string>>>> SampleChannelAdditionalResults { get; }
		List<Pair<SampleDetailedInfo, Dictionary<string, Dictionary<string, string>>>> SampleMixAdditionalResults { get; }
		List<Pair<SampleDetailedInfo, Dictionary<string, Dictionary<string, Dictionary<string, string>>>>> SampleMixChannelAdditionalResults { get; }

		Dictionary<string, string> AdditionalResults { get; }
		Dictionary<string, Dictionary<string, string>> ChannelAdditionalResults { get; }
		Dictionary<string, Dictionary<string, string>> MixAdditionalResults { get; }
		Dictionary<string, Dictionary<string, Dictionary<string, string>>> ChannelMixAdditionalResults { get; }
		Dictionary<string, Dictionary<GraphComponentDescription, object>> Graphs { get; }

		/// <summary>
		/// Each triple holds two strings plus a Pair of a flag and a text.
		/// </summary>
		List<Pair<SampleDetailedInfo, List<Triple<string, string, Pair<bool, string>>>>> SampleResults { get; }
		List<Pair<SampleDetailedInfo, List<Triple<string, string, Pair<bool, string>>>>> ReagentResults { get; }
	}
}
