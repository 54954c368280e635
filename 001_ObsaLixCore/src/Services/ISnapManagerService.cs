/*
 * Computes a target editor item's snap distance against other items, optionally counting bezels.
 */
using System.Collections.Generic;
using ObsaLix.Core.ViewModels;

namespace ObsaLix.Core.Services
{
	public interface ISnapManagerService
	{
		EditorItemDistanceInfo GetSnapDelta(
			IEnumerable<EditorItem> items,
			EditorItem targetItem,
			bool withBezel);
	}
}
