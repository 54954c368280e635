/*
 * Makes each window belong to at most one canvas by checking every ordered pair of distinct
 * canvases for windows both use, either in their window lists or through their storyboards'
 * animations. For each such window, the target canvas gets a spare unassigned window filled from
 * the duplicate's serialised settings under a renamed alias, and the target's animations are
 * pointed at the spare. If no spare exists or the target is full, the duplicate is dropped from
 * the target and its animations are removed. All changes are gathered into one report, shown in a
 * dialog at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using ObsaLix.Core.Model;
using ObsaLix.Core.Services;
using ObsaLix.Core.ViewModels;
using ObsaLix.Core.ViewModels.Dialogs;
using MvvmCross.Platform;

namespace ObsaLix.Core.Devices.Fixers
{
    public class AllocateUniqueWindowNumbering
    {
        CORIOmaster _c;

        public AllocateUniqueWindowNumbering(CORIOmaster configuration)
        {
            _c = configuration;
        }

        public void Apply()
        {
            var report = new StringBuilder();
            var serialiser = Providers.ObjectCreator.Create<CORIOmasterSerializer>(null);

            // all canvases
            foreach (var canvasSource in _c.Canvases)
            {
                // all other canvases
                var otherCanvases = _c.Canvases.Where(ct => ct != canvasSource);
                foreach (var canvasTarget in otherCanvases)
                {
                    // Windows targeted by any storyboard animation; these, together with every
                    // canvas window list, count as in use.
                    var otherWindowIDStart = _c.Storyboards.SelectMany(s => s.Animations.Where(a => a.TargetObject is Window).Select(a => (a.TargetObject as Window))).Distinct();
                    var otherWindowsinType3Starts = _c.Canvases.SelectMany(s => s.WindowList).Distinct().Concat(otherWindowIDStart).Distinct().ToList();
                    // Recomputed for every pair, so windows assigned while handling earlier pairs
                    // are no longer offered as spares.
                    var unusedWindowIDStart = _c.Windows.Except(otherWindowsinType3Starts).ToList();

                    var sourceWindows = canvasSource.WindowList.Concat(_c.WindowsInStoryboardsUsedBy(canvasSource)).Distinct();
                    var targetWindows = canvasTarget.WindowList.Concat(_c.WindowsInStoryboardsUsedBy(canvasTarget)).Distinct();
                    // A window counts for a canvas if it is listed on it or targeted by
                    // storyboards it uses; the intersection gives the windows both canvases claim.
                    var duplicates = sourceWindows.Intersect(targetWindows).ToList();

                    // duplicates. find one to replace with:
                    foreach (var duplicateWindow in duplicates)
                    {
                        // A spare must also have no canvas set.
                        var replacementWindow = unusedWindowIDStart.FirstOrDefault(w => w.Canvas == Canvas.NoCanvas);

                        // Storyboards belonging to the target canvas, whose animations are
                        // retargeted or stripped below.
                        var storyboardsInSource = _c.Storyboards.Where(s => s.Canvas == canvasTarget).ToList();
                        var animationTargetingDuplicates = storyboardsInSource.SelectMany(s => s.Animations.Where(a => a.TargetObject == duplicateWindow)).ToList();

                        // Requires a spare and room on the target, measured against
                        // MaxWindowsOnCanvas before the swap.
                        if (replacementWindow != null && canvasTarget.WindowList.Count < _c.SystemSettings.MaxWindowsOnCanvas)
                        {
                            var sameWindowXmlClone = new XElement("Window");
                            duplicateWindow.Serialise(sameWindowXmlClone, serialiser);
                            var targetNumberPostfix = "_R" + replacementWindow.Number;
                            
                            // adjust the alias appropriately
                            var attributeAlias = sameWindowXmlClone.Attribute("Alias");
                            // Keeps the alias within 19 characters: with "_R12" the prefix is at
                            // most 15 characters, so "LeftWindowMainDisplay" becomes
                            // "LeftWindowMainD_R12"; shorter aliases keep all their characters.
                            var prefix = attributeAlias.Value.Substring(0, Math.Min(19 - targetNumberPostfix.Length, attributeAlias.Value.Length));
                            attributeAlias.Value = prefix + targetNumberPostfix;

                            // scrub the full name just in case it's tried to be deserialised
                            sameWindowXmlClone.Attribute("FullName").Remove();

                            // now fill 'replacementwindow' exactly as the duplicate for consistency:
                            replacementWindow.Deserialise(sameWindowXmlClone, serialiser, this);

                            // finally swap these guys out!
                            canvasTarget.WindowList.Remove(duplicateWindow);
                            canvasTarget.WindowList.Add(replacementWindow);

                            // retarget any animations targeting the duplicate
                            foreach (var animation in animationTargetingDuplicates)
                            {
                                animation.TargetObject = replacementWindow;
                            }

                            report.AppendLine(string.Format("Renamed <Bold>[{0}] {1}</Bold> to <Bold>[{2}] {3}</Bold> on {4}", duplicateWindow.Number, duplicateWindow.Alias, replacementWindow.Number, replacementWindow.Alias, canvasTarget.FullName));
                        }
                        else
                        {
                            // Only the target canvas loses the window; the source canvas keeps it.
                            report.AppendLine("Removed " + duplicateWindow.FullName + " as no more resources are available.");
                            canvasTarget.WindowList.Remove(duplicateWindow);
                            foreach (var storyboardSource in storyboardsInSource)
                            {
                                storyboardSource.RemoveAnimationsWith(duplicateWindow);
                            }
                        }
                    }
                }
            }

            // The dialog appears only when at least one window was renamed or removed.
            if (report.Length > 0)
            {
                report.Insert(0, "We found <Italic>duplicate window numbers</Italic> used in the system. This is no longer supported\nso we have reallocated windows to make them unique.\n\nReport of allocations:                      [N] = Window number\n\n");
                report.Append("\nPlease click <Bold>Take</Bold> on the Wall Editor (if connected), then manually check and adjust each preset by\nloading, repositioning windows, and then saving.");

                Mvx.Resolve<IInteractionService>().ShowMessageDialogAsync("Duplicate windows found", report.ToString(), MessageDialogOptions.Affirmative, new DialogSettings() { AffirmativeButtonText = "Dismiss" });
            }
        }
    }
}
