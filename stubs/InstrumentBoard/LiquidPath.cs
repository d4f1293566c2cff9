// Stands in for: the instrument's liquid path and photometer (cannula tip -> tubing -> measuring cell ->
// pipetting syringe), for both device stand-ins (InstrumentBoard, RemoteTunnelHost). The pipetting syringe
// draws what the cannula tip is in (air, wash bin water, a vial's sample, a cassette bottle); a rinse through
// the cannula fills the path with water again. The cell, CENTER deciliters (0.1 ul) from the tip, is read as
// absorbance (mAbs): air scatters the light, a reagent mixed with a sample develops colour as a coupled
// enzyme reaction (first order in the analyte), water and sample alone are clear.
using System;
using System.Collections.Generic;
using System.Linq;

namespace InstrumentBoard
{
    /// <summary>A liquid (or air) where the cannula tip is: Strength is its analyte content relative to the calibrator.</summary>
    internal class Liquid
    {
        internal bool Air;
        internal int Reagent;     // cassette bottle 1-5 (glucose, lactate, pyruvate, glycerol, glutamate), 0 for none
        internal double Strength; // calibrator 1, the vials' sample VIAL_SAMPLE, water 0
        internal const double VIAL_SAMPLE = 0.5;
        internal static readonly Liquid AIR = new Liquid { Air = true }, WATER = new Liquid();

        /// <summary>
        /// What the tip is in, by the instrument's factory layout (the XYZPosition table of a new database):
        /// wash bin at X 1015552; reagent holder at 1130696 puts the cassette under the cannula (bottle 1 at
        /// X 1475840, 58368 apart, the calibrator in bottle 6), otherwise the vial rack (vial 1 at X 1475840, 28160 apart).
        /// </summary>
        internal static Liquid At(long x, long rea, bool tipBelowSensor, Func<int, bool> vialPresent)
        {
            if (!tipBelowSensor)
                return AIR;
            if (Math.Abs(x - 1015552) < 14080)
                return WATER;
            if (Math.Abs(rea - 1130696) < 20000)
            {
                long bottle = (long)Math.Round((1475840 - x) / 58368.0) + 1;
                return bottle >= 1 && bottle <= 5 ? new Liquid { Reagent = (int)bottle } : bottle == 6 ? new Liquid { Strength = 1 } : WATER;
            }
            long vial = (long)Math.Round((1475840 - x) / 28160.0) + 1;
            return vial >= 1 && vial <= 16 && vialPresent((int)vial) ? new Liquid { Strength = VIAL_SAMPLE } : AIR;
        }
    }

    internal class LiquidPath
    {
        const double USTEPS_PER_DECIUL = 725.6692914, CENTER = 1035, HALF_CELL = 20; // the instrument's pipetting syringe and CenterVolume
        // Absorbance change the calibrator finally gives with each cassette bottle's reagent (mAbs), and the
        // rate constants of the two enzyme steps (1/s): the analyte is turned over slowly, the colour follows.
        static readonly double[] CALIBRATOR_CHANGE = { 0, 500, 130, 120, 350, 45 };
        const double K1 = 0.01, K2 = 0.2;

        class Parcel { internal double From, To; internal Liquid What; internal long Since; }
        readonly List<Parcel> parcels = new List<Parcel>();              // by the syringe volume at which they came in
        readonly List<double[]> moves = new List<double[]>();            // start ms, end ms, volume
        readonly Random noise = new Random(1);
        double drawn; // deciliters drawn in so far
        internal int Wavelength; // 1 visible, 2 UV, 0 dark

        /// <summary>The pipetting syringe moves microsteps (positive: draws in) at steps (of 256) per second.</summary>
        internal void Pump(long now, long microsteps, double stepsPerSecond, Liquid at)
        {
            double volume = microsteps / USTEPS_PER_DECIUL;
            moves.Add(new double[] { now, now + Math.Abs(microsteps) / 256.0 / Math.Max(1, stepsPerSecond) * 1000, volume });
            double from = Math.Min(drawn, drawn + volume), to = Math.Max(drawn, drawn + volume);
            parcels.RemoveAll(p => p.From >= from && p.To <= to);
            foreach (Parcel p in parcels.Where(p => p.To > from && p.From < to).ToList())
            {
                if (p.From < from && p.To > to)
                    parcels.Add(new Parcel { From = to, To = p.To, What = p.What, Since = p.Since });
                if (p.From < from) p.To = from; else p.From = to;
            }
            if (volume > 0)
                parcels.Add(new Parcel { From = from, To = to, What = at, Since = now });
            drawn += volume;
        }

        /// <summary>A rinse through the cannula: the path holds water only.</summary>
        internal void Flush() { parcels.Clear(); }

        double DrawnAt(long t) => moves.Sum(m => m[2] * Math.Max(0, Math.Min(1, (t - m[0]) / Math.Max(1, m[1] - m[0]))));

        /// <summary>The cell's absorbance against water at time t (ms), with the detector's noise.</summary>
        internal double Absorbance(long t)
        {
            double at = DrawnAt(t) - CENTER, transmission = 0;
            foreach (Parcel p in parcels)
            {
                double overlap = Math.Min(p.To, at + HALF_CELL) - Math.Max(p.From, at - HALF_CELL);
                if (overlap > 0)
                    transmission += overlap * (Math.Pow(10, -Of(p, t) / 1000) - 1);
            }
            transmission = 1 + transmission / (2 * HALF_CELL);
            return -1000 * Math.Log10(transmission) + (noise.NextDouble() - 0.5) * 0.04;
        }

        /// <summary>Air 1000 mAbs; liquid: the colour of the slug (touching liquid parcels) it belongs to.</summary>
        double Of(Parcel p, long t)
        {
            if (p.What.Air)
                return 1000;
            List<Parcel> slug = new List<Parcel> { p };
            for (bool grown = true; grown;)
            {
                List<Parcel> touching = parcels.Where(q => !q.What.Air && !slug.Contains(q) && slug.Any(s => Math.Abs(s.To - q.From) < 1e-6 || Math.Abs(q.To - s.From) < 1e-6)).ToList();
                slug.AddRange(touching);
                grown = touching.Count > 0;
            }
            Parcel reagent = slug.Where(q => q.What.Reagent > 0).OrderBy(q => q.Since).FirstOrDefault();
            if (reagent == null)
                return 0;
            List<Parcel> sample = slug.Where(q => q.What.Reagent == 0).ToList();
            double strength = sample.Count == 0 ? 0 : sample.Sum(q => q.What.Strength * (q.To - q.From)) / sample.Sum(q => q.To - q.From);
            double s = Math.Max(0, t - reagent.Since) / 1000.0;
            double developed = 1 - (K2 * Math.Exp(-K1 * s) - K1 * Math.Exp(-K2 * s)) / (K2 - K1);
            // The reagent's own absorbance; at UV the reaction uses up NADH, in the visible it forms a dye.
            return Wavelength == 2 ? 300 - CALIBRATOR_CHANGE[reagent.What.Reagent] * strength * developed
                                   : 50 + CALIBRATOR_CHANGE[reagent.What.Reagent] * strength * developed;
        }
    }
}
