/*
 * Holds one measurement curve of time-stamped values, together with header and classification
 * labels, and classifies the curve's airgap pattern from the shape of its first derivative.
 * AirgapResultCalculated reruns that classification on every read, while AirgapResult and
 * AirgapResultString hold values set by callers. Clone produces a copy with its own list of
 * points.
 */
using System;
using System.Collections.Generic;
using Core_Rennodex.Calculations;

namespace DebugFileScannerForAlleLia
{
    class GraphData : ICloneable {
        public enum AirgapResultEnum { AirgapOK, DoubleAirgap, NoAirgap, Unknown };
        public enum AnalyteEnum { Glucose, Lactate, Pyruvate, Glycerol, Glutamate, Urea, Unknown}
        public enum SampleTypeEnum { CalibratorInjection, BlankInjection, Sample, RepeatabilityInjection, AutoControl, MayBeSample, Unknown };

        public string Header;
        public string AirgapResultString = "";
        public AirgapResultEnum AirgapResult = AirgapResultEnum.Unknown;
        public string SampleTypeString = "";
        public SampleTypeEnum SampleType = SampleTypeEnum.Unknown;

        public AnalyteEnum Analyte = AnalyteEnum.Unknown;
        public string HeaderTime;
        public DateTime theDateTime = DateTime.Now;
        public List<XYData> XYValues = new();
        public double YMax;
        public string AirgapResultComparison = "";

        public GraphData(List<XYData> xyValues) {
            XYValues = xyValues;
        }

        public GraphData(string header)
        {
            Header = header;
        }

        /// <summary>
        /// The setter discards any value, so a read always reflects the current XYValues.
        /// </summary>
        public AirgapResultEnum AirgapResultCalculated { 
            get { return CalculateAirgapResult(); } 
            set { } 
        }

        private AirgapResultEnum CalculateAirgapResult()
        {
            uint[] xArray = new uint[XYValues.Count];
            double[] yArray = new double[XYValues.Count];
            double[] firstArray;
            for (int i = 0; i < XYValues.Count; i++)
            {
                // X is taken as milliseconds from the start of the first point's minute, so a curve
                // that crosses a minute boundary keeps counting up.
                xArray[i] = (uint)(XYValues[i].XValue - XYValues[0].XValue).TotalMilliseconds
                    + (uint)(XYValues[0].XValue.Second * 1000 + XYValues[0].XValue.Millisecond);
                // Example of the X values built above: a first point at 12:00:59.500 gets 59500,
                // and a point 700 ms later gets 60200.
                yArray[i] = XYValues[i].YValue;
            }
            firstArray = MathFunctions.FirstDerivative(xArray, yArray, 1000);
            
             // Walks the derivative as a three-stage sequence: a rise above 50, then a fall below
             // -10, then a second rise above 50. Each stage moves on to the next sample once met,
             // so a single sample satisfies at most one stage. Example: slopes 0, 60, 20, -15, 5,
             // 70 set FirstMax at 60, FirstMin at -15 and SecondMax at 70, which gives
             // DoubleAirgap.
             bool FirstMax = false;
             bool FirstMin = false;
             bool SecondMax = false;
             
             for (int index = 0; index < firstArray.Length; index++)
             {
                 if (!FirstMax)
                 {
                     if (firstArray[index] > 50)
                         FirstMax = true;
                     continue;
                 }
                 if (!FirstMin)
                 {
                     if (firstArray[index] < -10)
                         FirstMin = true;
                     continue;
                 }
                 if (!SecondMax)
                 {
                     if (firstArray[index] > 50)
                         SecondMax = true;
                     continue;
                 }
                 // Once all three stages are met, the loop ends at the next fall; by then the
                 // outcome is already fixed.
                 if (firstArray[index] < -10)
                     break;
             }
             // A rise with no later fall, or a fall with no second rise, both count as AirgapOK;
             // this method never returns Unknown.
             if (SecondMax)
                 return AirgapResultEnum.DoubleAirgap;
             if (!FirstMax)
                 return AirgapResultEnum.NoAirgap;
             return AirgapResultEnum.AirgapOK;
        }

        /// <summary>
        /// Copies only Header, AirgapResultString and the points, rebuilding each point as a new
        /// XYData. Other fields keep the defaults of a new instance, so theDateTime becomes the
        /// current time.
        /// </summary>
        public object Clone()
        {
            GraphData aGraphData = new GraphData(Header);
            aGraphData.AirgapResultString = AirgapResultString;
            aGraphData.XYValues = new List<XYData>();
            foreach (var value in this.XYValues)
            {
                aGraphData.XYValues.Add(new XYData(value.XValue,value.YValue));
            }
            return aGraphData;
        }
    }
}
