/*
 * Holds the user-adjustable thresholds, in g, for impact detection and exposure-range counting,
 * along with the component-model attributes a property grid reads to label, group, describe and
 * mark the default of each one.
 */
using System;
using System.ComponentModel;
namespace Dravilio
{
    /// <summary>
    /// This class implements the data storage and defaults for the preferences screen.
    /// </summary>
    public class Preferences
    {
        /// <summary>
        /// DefaultValue only marks the value a designer treats as the default and does not assign
        /// it, so a new Preferences holds 0.0 in every property until something sets it.
        /// </summary>
        [Description("An impact duration is the time above this minimum. Changes to this parameter will impact the risetime and area calculations.")]
        [DisplayName("Impact Baseline Limit (g)")]
        [Category("Impact Detection")]
        [DefaultValue(1.5d)]
        public Double ImpactBaseLimit { get; set; }

        [Description("An impact is only identified if the peak acceleration exceeds this limit.")]
        [DisplayName("Impact Peak Limit (g)")]
        [Category("Impact Detection")]
        [DefaultValue(2.0d)]
        public Double ImpactPeakLimit { get; set; }

        /// <summary>
        /// The five minima form half-open bands, each running from its own start up to the next
        /// start; with the defaults, a 5.0 g peak falls in range 2 because 4.0 ≤ 5.0 &lt; 6.0. The
        /// setters do not check that the starts increase.
        /// </summary>
        [Description("Impacts where the peak value is greater than or equal to this value, but less than the Range 2 Start value, will be counted in the first range.")]
        [DisplayName("Exposure Range 1 Start (g)")]
        [Category("Exposure Index")]
        [DefaultValue(2.0d)]
        public Double ExposureRange1Minimum { get; set; }


        [Description("Impacts where the peak value is greater than or equal to this value, but less than the Range 3 Start value, will be counted in the second range.")]
        [DisplayName("Exposure Range 2 Start (g)")]
        [Category("Exposure Index")]
        [DefaultValue(4.0d)]
        public Double ExposureRange2Minimum { get; set; }

        [Description("Impacts where the peak value is greater than or equal to this value, but less than the Range 4 Start value, will be counted in the third range.")]
        [DisplayName("Exposure Range 3 Start (g)")]
        [Category("Exposure Index")]
        [DefaultValue(6.0d)]
        public Double ExposureRange3Minimum { get; set; }

        [Description("Impacts where the peak value is greater than or equal to this value, but less than the Range 5 Start value, will be counted in the forth range.")]
        [DisplayName("Exposure Range 4 Start (g)")]
        [Category("Exposure Index")]
        [DefaultValue(8.0d)]
        public Double ExposureRange4Minimum { get; set; }

        [Description("Impacts where the peak value is greater than or equal to this value will be counted in the fifth range. Since this is the highest range, there is no upper limit.")]
        [DisplayName("Exposure Range 5 Start (g)")]
        [Category("Exposure Index")]
        [DefaultValue(10.0d)]
        public Double ExposureRange5Minimum { get; set; }
    }
}
