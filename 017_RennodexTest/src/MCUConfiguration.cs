/*
 * Loads the MCU configuration file into memory as a list of lines, reads the X and vial reference
 * values from it, and writes a copy with those values shifted. GetAPosition scans the lines for
 * the DefaultReferencePosition entry in the [StepperMotor] or [QuadratureEncoder] section and
 * remembers the index of the line it found. WriteToFile later rewrites only those remembered
 * lines, adding XEncoderDiff and VialEncoderDiff to them. So the getters must run before
 * WriteToFile for any change to appear, and every other line is copied as read.
 */
using System;
using System.IO;
using System.Collections;
using System.Windows.Forms;

namespace RennodexTest
{
    public class MCUConfiguration
    {
        /// <summary>
        /// Comma-separated fields of the last matched DefaultReferencePosition line; field 0 holds
        /// the X value and field 5 the vial value.
        /// </summary>
        private string[] item;

        public enum PositionInFile { Elsewhere, StepperMotor, QuadratureEncoder };
        public enum Motor { X, Z, Pipettor, Wash, Reagent, Vial };
        public enum SortOfPosition { MotorPosition, EncoderPosition };


        /// <summary>
        /// Last values returned by the matching getters; each getter call rescans the lines instead
        /// of reading these.
        /// </summary>
        private uint XPosition = 0;
        private uint XEncoder = 0;
        private uint VialPosition = 0;
        private uint VialEncoder = 0;
        private int _XDiff = 0;
        /// <summary>
        /// Offset added to field 0 when saving: added as is on the encoder line, and multiplied by
        /// 38.4 and rounded on the motor line.
        /// </summary>
        public int XEncoderDiff
        {
            get { return this._XDiff; }
            set { this._XDiff = value; }
        }
        private int _VialDiff = 0;
        /// <summary>
        /// Same as XEncoderDiff, but applied to field 5, the vial value.
        /// </summary>
        public int VialEncoderDiff
        {
            get { return this._VialDiff; }
            set { this._VialDiff = value; }
        }

        /// <summary>
        /// Every line of the configuration file in file order; the list indices are the ones
        /// WriteToFile compares against IndexToPosition and IndexToEncoder.
        /// </summary>
        public ArrayList theLines;
        /// <summary>
        /// Line indices of the motor and encoder entries found by GetAPosition. They stay -1 until
        /// found, and WriteToFile then copies those lines unchanged.
        /// </summary>
        private int IndexToPosition = -1;
        private int IndexToEncoder = -1;

        // -------------------------------------------------------------------
        public MCUConfiguration()
        {
            if (this.theLines != null)
            {
                this.theLines.Clear();
            }
            else
            {
                this.theLines = new ArrayList();
            }
            // The whole file is read at construction, so a missing file or directory makes the
            // constructor throw.
            StreamReader aux = File.OpenText("\\SDMEMORY\\MCU\\MCUConfiguration.ini");
            string theLine;
            while ((theLine = aux.ReadLine()) != null)
            {
                this.theLines.Add(theLine);
            }
            aux.Close();
        }

        public UInt32 GetAPosition(SortOfPosition sortOfPosition, Motor motor)
        {
            // Section of the line being scanned. It changes at each line that begins with '[' and
            // starts as Elsewhere, so entries before the first header are never matched.
            MCUConfiguration.PositionInFile positionInFile = PositionInFile.Elsewhere;
            // find the name of the section
            Int32 position = -1; // means "not found"
            for (Int32 x = 0; x < this.theLines.Count; x++)
            {
                string theLine = this.theLines[x].ToString();
                if (theLine.StartsWith("["))
                {
                    if (theLine.StartsWith("[StepperMotor]"))
                    {
                        positionInFile = PositionInFile.StepperMotor;
                    }
                    else if (theLine.StartsWith("[QuadratureEncoder]"))
                    {
                        positionInFile = PositionInFile.QuadratureEncoder;
                    }
                    else
                    { //We don't care about other sections
                        positionInFile = PositionInFile.Elsewhere;
                    }
                }
                else if (((sortOfPosition == SortOfPosition.MotorPosition)
                   && (positionInFile == PositionInFile.StepperMotor))
                   || ((sortOfPosition == SortOfPosition.EncoderPosition)
                   && (positionInFile == PositionInFile.QuadratureEncoder)))
                {
                    // The first matching line wins and the loop stops there, so a later duplicate
                    // in the same section is ignored.
                    if (theLine.StartsWith("DefaultReferencePosition"))
                    {
                        if (positionInFile == PositionInFile.StepperMotor)
                        {
                            this.IndexToPosition = x;
                        }
                        else
                        {
                            this.IndexToEncoder = x;
                        }
                        item = theLine.Split(',');
                        position = x;
                        break;
                    }
                }
            }

            // If the requested section has no entry, including when the file is empty, a generic
            // Exception is thrown.
            if (position < 0)
            {
                throw (new Exception("Error in MCUConfiguration.ini"));
            }
            else
            {
                // Drops the 25-character prefix, the key plus '='. Example:
                // "DefaultReferencePosition=100,1,2,3,4,200" gives 100 for X and 200 for Vial. A
                // negative or non-numeric field makes UInt32.Parse throw, and fewer than six
                // fields makes the Vial case throw.
                item[0] = item[0].Remove(0, 25);
                switch (motor)
                {
                    case Motor.X: return UInt32.Parse(item[0]);
                    case Motor.Vial: return UInt32.Parse(item[5]);
                }
            }
            // Motors other than X and Vial return 0, although the line index has still been
            // recorded.
            return 0;

        }

        public UInt32 GetXPosition()
        {
            //Diferencia segun el motor seleccionado
            XPosition = this.GetAPosition(SortOfPosition.MotorPosition, Motor.X);
            return XPosition;
        }

        public UInt32 GetXEncoder()
        {
            XEncoder = this.GetAPosition(SortOfPosition.EncoderPosition, Motor.X);
            return XEncoder;
        }

        public UInt32 GetVialPosition()
        {
            //Diferencia segun el motor seleccionado
            VialPosition = this.GetAPosition(SortOfPosition.MotorPosition, Motor.Vial);
            return VialPosition;
        }

        public UInt32 GetVialEncoder()
        {
            VialEncoder = this.GetAPosition(SortOfPosition.EncoderPosition, Motor.Vial);
            return VialEncoder;
        }

        public bool WriteToFile(string fileName)
        {
            // this writes the lines to file, with the reference positions modified
            // the argument may be null, in this case the standard file name is taken
            try
            {
                if (fileName == null)
                {
                    fileName = "\\SDMEMORY\\MCU\\MCUConfiguration.mod";
                }

                // CreateText overwrites an existing file; if the file cannot be created, the outer
                // catch returns false.
                StreamWriter w = File.CreateText(fileName);
                try
                {
                    Int32 index = -1;
                    foreach (string theLine in this.theLines)
                    {
                        string aLine;
                        index++;

                        // Motor line: the differences are scaled before they are added. Example:
                        // with XEncoderDiff 5, field 0 goes from 1000 to 1000 + Round(192.0) =
                        // 1192.
                        if (index == this.IndexToPosition)
                        {
                            string[] splittedLine = theLine.Split(',');
                            splittedLine[0] = splittedLine[0].Remove(0, 25);
                            splittedLine[0] = (Int32.Parse(splittedLine[0])
                                               + System.Math.Round(this.XEncoderDiff * 38.4)).ToString();
                            splittedLine[5] = (
                              Int32.Parse(splittedLine[5])
                              + System.Math.Round(this.VialEncoderDiff * 38.4))
                                .ToString();
                            aLine = "DefaultReferencePosition=" + splittedLine[0];
                            // Rebuilds the line from fields 0 to 5 only. A line with fewer than
                            // six fields throws, and any fields after the sixth are not written.
                            for (int j = 1; j < 6; j++)
                            {
                                aLine = aLine + "," + splittedLine[j];
                            }
                        }
                        else if (index == this.IndexToEncoder)
                        {
                            string[] splittedLine = theLine.Split(',');
                            splittedLine[0] = splittedLine[0].Remove(0, 25);
                            splittedLine[0] =
                                (Int32.Parse(splittedLine[0]) + this.XEncoderDiff)
                                .ToString();
                            splittedLine[5] =
                                (Int32.Parse(splittedLine[5])
                                 + this.VialEncoderDiff).ToString();
                            aLine = "DefaultReferencePosition=" + splittedLine[0];
                            for (int j = 1; j < 6; j++)
                            {
                                aLine = aLine + "," + splittedLine[j];
                            }
                        }
                        else
                        {
                            aLine = theLine;
                        }
                        w.WriteLine(aLine);
                    }
                    return true;
                }
                catch
                {
                    return false;
                }
                finally
                {
                    w.Close();
                }
            }
            catch
            {
                return false;
            }
        }
    }
}
