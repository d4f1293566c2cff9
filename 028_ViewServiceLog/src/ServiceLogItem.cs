/*
 * Turns one tab-separated service-log line into an object that holds the hardware command it
 * records and the error code that came back. It can render that object as text with readable
 * command names, error messages, command descriptions and suggested repair steps. The constructor
 * splits the line and keeps a space-joined copy for display. It then parses the second field
 * through GetCommand and the third field as the error code, and a failed parse of either leaves
 * that field at its default. ToString and ToStringShort build display text from originalString,
 * command, errorCode and replica. ErrorCode, CommandDescription and Measures are lookups on the
 * parsed values; within the class, command and errorCode are assigned only by the constructor.
 */
using System;

namespace ViewServiceLog
{
    /// <summary>
    /// One parsed log line. A line that cannot be parsed still produces an item: command stays
    /// Unknown and the raw text is still shown.
    /// </summary>
    public class ServiceLogItem
    {
        /// <summary>
        /// The members run in sequence from Unknown = 0, so their numeric values do not match the
        /// numbers written in the log. Wire codes 8, 9 and 38 have no member, which shifts the
        /// rest. For example, wire code 10 must become MoveRelativeWashPump (value 8), but casting
        /// 10 directly would give SetGain. Always convert through GetCommand.
        /// </summary>
        public enum Commands
        {
            /// <summary>
            /// Default for the command field, and the result for any code GetCommand does not
            /// recognise. The display methods use it to choose raw-text-only output.
            /// </summary>
            Unknown = 0,
            GoToHomeX,
            GoToHomeZ,
            GoToHomeSyr,
            MoveRelativeX,
            MoveRelativeZ,
            MoveRelativeSyr,
            MoveZRelativeCannula,
            MoveRelativeWashPump,
            GoToHomeWash,
            SetGain,	
            GetGain,
            ConfigDetecSig,
            ConfigDetecTemp,
            ConfigRefVoltage,
            Config5V,
            Config24V,
            Config0V,
            ConfigTemp,
            GetDetecSig,
            GetDetecTemp,
            GetRefVoltage,
            Get5V, 
            Get24V,
            Get0V,
            GetTemp,
            SetWaveLength,
            SetFan,
            GetVialStatus,
            RunWastePump,
            SetMagneticValve,
            GetMagneticValve,
            GetBinaryIn,
            GetVersion,
            Abort,
            Reset,
            GetXStepMotor,
            GetZStepMotor,
            GetSyrStepMotor,
            GetWashStepMotor,
            UpdateConfigFiles,
            Initialize,
            Calibrate,
            SetLCDBacklight,
            GetLCDBacklight,
            SetIdleX,
            SetIdleZ,
            SetIdleSyringe,
            SetIdleWash,
            SetIdleReagent,
            SetIdleVial,
            GoToHomeReagent,
            GoToHomeVial,
            MoveRelativeReagent,
            MoveRelativeVial,
            GetReagentStepMotor,
            GetVialStepMotor
        }  

        /// <summary>
        /// Set only when the second tab field parses as an integer. Otherwise it keeps the field
        /// default, Commands.Unknown.
        /// </summary>
        public Commands command;
        /// <summary>
        /// Set only when the third tab field parses as an integer. Otherwise it stays 0, which
        /// ErrorCode reads as "No error". That text is hidden whenever command is Unknown.
        /// </summary>
        public int errorCode;
        /// <summary>
        /// Display copy of the whole input line, including the numeric fields. Multi-field lines
        /// are joined with single spaces and end in a trailing space.
        /// </summary>
        public string originalString = "";
        /// <summary>
        /// How many times this entry is counted. It starts at 1, and the display methods add a
        /// "(Nx)" suffix only when it is not 1.
        /// </summary>
        public int replica = 1;
        
        /// <summary>
        /// Maps the numeric command code from the log to a Commands member. Codes 1–7 map
        /// one-to-one. Codes 10–37 land two enum values lower, and codes 39–59 land three lower.
        /// Codes 8, 9, 38, zero, negatives and anything above 59 give Unknown.
        /// </summary>
        public Commands GetCommand(int command){
            switch(command){
                case 1:  return Commands.GoToHomeX;
                case 2:  return Commands.GoToHomeZ;
                case 3:  return Commands.GoToHomeSyr;
                case 4:  return Commands.MoveRelativeX;
                case 5:  return Commands.MoveRelativeZ;
                case 6:  return Commands.MoveRelativeSyr;
                case 7:  return Commands.MoveZRelativeCannula;
                // Codes 8 and 9 are placed inside the range but still map to Unknown. This is why
                // every later member's enum value differs from its wire code.
                case 8:  return Commands.Unknown;
                case 9:  return Commands.Unknown;
                case 10: return Commands.MoveRelativeWashPump;
                case 11: return Commands.GoToHomeWash;
                case 12: return Commands.SetGain;
                case 13: return Commands.GetGain;
                case 14: return Commands.ConfigDetecSig;
                case 15: return Commands.ConfigDetecTemp;
                case 16: return Commands.ConfigRefVoltage;
                case 17: return Commands.Config5V;
                case 18: return Commands.Config24V;
                case 19: return Commands.Config0V;
                case 20: return Commands.ConfigTemp;
                case 21: return Commands.GetDetecSig;
                case 22: return Commands.GetDetecTemp;
                case 23: return Commands.GetRefVoltage;
                case 24: return Commands.Get5V;
                case 25: return Commands.Get24V;
                case 26: return Commands.Get0V;
                case 27: return Commands.GetTemp;
                case 28: return Commands.SetWaveLength;
                case 29: return Commands.SetFan;
                case 30: return Commands.GetVialStatus;
                case 31: return Commands.RunWastePump;
                case 32: return Commands.SetMagneticValve;
                case 33: return Commands.GetMagneticValve;
                case 34: return Commands.GetBinaryIn;
                case 35: return Commands.GetVersion;
                case 36: return Commands.Abort;
                case 37: return Commands.Reset;
                // Code 38 also has no command of its own. From here on the enum value is three
                // below the wire code, e.g. 59 → GetVialStepMotor (56).
                case 38: return Commands.Unknown;
                case 39: return Commands.GetXStepMotor;
                case 40: return Commands.GetZStepMotor;
                case 41: return Commands.GetSyrStepMotor;
                case 42: return Commands.GetWashStepMotor;
                case 43: return Commands.UpdateConfigFiles;
                case 44: return Commands.Initialize;
                case 45: return Commands.Calibrate;
                case 46: return Commands.SetLCDBacklight;
                case 47: return Commands.GetLCDBacklight;
                case 48: return Commands.SetIdleX;
                case 49: return Commands.SetIdleZ;
                case 50: return Commands.SetIdleSyringe;
                case 51: return Commands.SetIdleWash;
                case 52: return Commands.SetIdleReagent;
                case 53: return Commands.SetIdleVial;
                case 54: return Commands.GoToHomeReagent;
                case 55: return Commands.GoToHomeVial;
                case 56: return Commands.MoveRelativeReagent;
                case 57: return Commands.MoveRelativeVial;
                case 58: return Commands.GetReagentStepMotor;
                case 59: return Commands.GetVialStepMotor;
                // Out-of-range codes never throw here. They come back as Unknown, so the caller's
                // item shows only the raw line.
                default: return Commands.Unknown;
            
            }
        }
        /// <summary>
        /// Turns a firmware error number into a message. It does not read the errorCode field;
        /// callers pass it in. -1, any value above 30 and any other unlisted value all return
        /// "Unknown error". 0 is the only success text. Case order does not affect the result, so
        /// 19 sitting between 13 and 14 is harmless.
        /// </summary>
        public string ErrorCode(int error) {
            switch(error){                
                // -1 has its own case but gives the same text as the default branch.
                case -1:  return "Unknown error";
                case  0:  return "No error, command successful";
                case  1:  return "Parameter(s) out of range";
                case  2:  return "Home switch activated ";
                case  3:  return "Position error, a position sensor is unexpected Active";
                case  4:  return "Position sensor timeout. Loose cogwheel?.";
                case  5:  return "Cannula sensor is unexpected High";
                case  6:  return "Reagent door open";
                case  7:  return "Reagent not inserted properly";
                case  8:  return "Vial door open";
                case  9:  return "Vial not inserted properly";
                case  10: return "Encoder timeout";
                case  11: return "Deviation between the encoder counter and the MSP position counter";
                case  12: return "X-AXIS STEP MOTOR active";
                case  13: return "Z-AXIS STEP MOTOR active";
                case  19: return "RENNODEX configuration file error, wrong format.";
                case  14: return "SYRINGE STEP MOTOR active";
                case  15: return "VIALS in LOAD POSITION";
                case  16: return "Not used";
                case  17: return "Application error";
                case  18: return "Z-AXIS home sensor is not activated.";
                case  20: return "RENNODEX configuration file can’t be found or opened.";
                case  21: return "Home sensor not activated";
                case  22: return "The Wash pump is active";
                case  23: return "The DC motor is already active";
                case  24: return "An undefined combination of sensor states has occurred. ";
                case  25: return "Only one analog input at the time is allowed to execute.";
                case  26: return "The MCUConfiguration file contains error. Read the RENNODEX_LOG.log for more information.";
                case  27: return "The sample rate for the analog input devices is longer then the Timeslot value that is used to calculate the average value.";
                case  28: return "A motor cannot fulfill a movement since Abort has been called.";
                case  29: return "REAGENT STEP MOTOR is active.";
                case  30: return "VIAL STEP MOTOR is active.";
                // Reached for every unlisted number, e.g. 31 or -5, so the caller always gets a
                // non-null string.
                default: return "Unknown error";
            }
          }

        /// <summary>
        /// Parses one log line. The text must not be null, because Split is called on it straight
        /// away. The expected layout is at least three tab-separated fields, with the command code
        /// second and the error code third. For example, "x\t4\t10" gives originalString "x 4 10 ",
        /// command MoveRelativeX and errorCode 10.
        /// </summary>
        public ServiceLogItem(string theItem)
         {
             // Only tabs separate fields. A line that uses spaces instead comes back as one field
             // and is treated as raw text.
             string[] items = theItem.Split('\t');

             // Reset before appending so the joined text starts empty rather than from the field
             // initializer.
             originalString = "";
             // With one field (no tab at all, or an empty line), the text is kept exactly as
             // given, without a trailing space.
             if(items.Length==1){
                 originalString = items[0];
             } else {
                // Fields are appended with one trailing space each, so two consecutive tabs leave
                // two spaces, and the result always ends in a space.
                foreach(string s in items){
                     originalString = originalString + s + " ";
                }
             }
             // Throws IndexOutOfRangeException for a one-field line and FormatException for
             // non-numeric text. The empty catch absorbs both and leaves command as Unknown, and
             // the error-code parse below still runs.
             try{
                this.command = GetCommand(Int32.Parse(items[1]));

              } catch {};
             
             // Parsed independently of the command. A line with a valid second field but a missing
             // or non-numeric third field keeps its command and errorCode 0.
             try{
                this.errorCode = Int32.Parse(items[2]);
              } catch {};
        }

        /// <summary>
        /// Compact text for lists. It is the raw line plus an "(Nx)" count when replica is not 1,
        /// with no command name or error text. Unknown commands never show the count.
        /// </summary>
        public string ToStringShort(){
            // Unparsed lines are returned unchanged, even if replica has been raised.
            if(command == Commands.Unknown){
                return originalString;
            } else {
                // For replica 3 the result is originalString followed by "(3x)". Since multi-field
                // lines end in a space, this reads "x 4 10 (3x)".
                if(replica == 1){
                    return originalString;
                } else {
                  return originalString + "(" + this.replica.ToString() + "x)";
                }
            }
        }
        /// <summary>
        /// Full text: the raw line, an optional count, the command name and the error message. For
        /// "x\t4\t10" with replica 1 this gives "x 4 10 - MoveRelativeX | Encoder timeout".
        /// </summary>
        public override string ToString()
        {
            // Unknown commands return only the raw line, so a meaningless errorCode of 0 is never
            // shown as "No error".
            if(command == Commands.Unknown){
                return originalString;
            } else {
                if(replica == 1){
                    // The "- " separator relies on the trailing space that the constructor leaves
                    // on multi-field lines.
                    return originalString + "- " + command.ToString() + " | " + ErrorCode(errorCode);
                } else{
                  // With replica 2 the text reads "x 4 10 (2x) - MoveRelativeX | Encoder timeout".
                  return originalString + "(" + this.replica.ToString() + "x) - " + command.ToString() + " | " + ErrorCode(errorCode);
                }
            }
        }

        /// <summary>
        /// Plain-language description of the parsed command. Only motion, homing, waste-pump and
        /// config-file commands have text. Every other member, including Unknown, returns an empty
        /// string.
        /// </summary>
        public string CommandDescription(){
            // The empty default is the result for commands without a case, so callers can test for
            // "" to hide the description.
            string commandDescription = "";
            switch(command){
                 case Commands.GoToHomeX:
                    commandDescription = "Moves the cannula to the home position along the X-axis (left/right). The photo interrupter X-HOME POSITION defines the home position.";
                    break;
                 case Commands.GoToHomeZ: 
                    commandDescription = "Moves the cannula to the home position along the Z-axis (up/down). The photo interrupter Z-HOME POSITION defines the home position.";
                    break;
                 case Commands.GoToHomeSyr:
                    // This text contains an embedded newline, so it displays on two lines.
                    commandDescription = "Moves the pipetting syringe to the home position.\nThe photo interrupter SYRINGE HOME POSITION defines the home position.";
                    break;
                 case Commands.MoveRelativeX:
                    commandDescription = "Moves the cannula left/right.";
                    break;
                 case Commands.MoveRelativeZ:
                    commandDescription = "Moves the cannula up/down.";
                    break;
                 case Commands.MoveRelativeSyr:
                    commandDescription = "Moves the pipetting syringe (aspirate/dispense).";
                    break;
                 case Commands.MoveZRelativeCannula:
                    commandDescription = "Moves the cannula down until the the cannula sensor is activated (e.g. by a vial)";
                    break;
                 case Commands.MoveRelativeWashPump:
                    commandDescription = "Moves the wash syringe (aspirate/dispense).";
                    break;
                 case Commands.GoToHomeWash:
                    commandDescription = "Moves the wash syringe to the home position. The photo interrupter WASH HOME POSITION defines the home position.";
                    break;
                 case Commands.RunWastePump:
                    commandDescription = "Runs the waste return pump. (DC-motor that empties the washbin)";
                    break;
                case Commands.UpdateConfigFiles:
                    commandDescription = "Reads the hardware configuration file";
                    break;
                case Commands.GoToHomeReagent:
                    commandDescription = "Moves the reagent rack motor to the home position. The photo interrupter REAGENT HOME POSITION defines the home position.";
                    break;
                case Commands.GoToHomeVial:
                    commandDescription = "Moves the vial rack motor to the home position. The photo interrupter VIAL HOME POSITION defines the home position.";
                    break;
                case Commands.MoveRelativeReagent:
                    commandDescription = "Moves the reagent rack motor to a specific position.";
                    break;
                case Commands.MoveRelativeVial:
                    commandDescription = "Moves the vial rack motor to a specific position.";
                    break;
            }
            return commandDescription;
        }

        /// <summary>
        /// Suggested repair steps for the pair of command and errorCode. The outer switch picks the
        /// command and the inner switch picks the error. Any combination without a case keeps the
        /// default text, so the result is never empty. For example, GoToHomeZ with 5 gives belt and
        /// sensor checks, while GoToHomeZ with 1 gives the default.
        /// </summary>
        public string Measures(){
            // Fallback for unmatched commands, unmatched error codes and Unknown items.
            string measures = "No measures to recommend";

            switch(command){
                 case Commands.GoToHomeX:
                    // Only errors 4, 10, 18 and 21 have advice for X homing. Code 18 points to the
                    // Z axis, not X.
                    switch(errorCode){
                        case 4:
                           measures = "Check for obstructions.\nCheck X photo interrupter and connectors." ;
                           break;
                        case 10:
                           measures = "Check for obstructions.\nCheck motor encoder and connectors." ;
                           break;
                        case 18:
                           measures = "Check z photo interrupter and connectors.\nCheck Z conveyer belt.";
                           break;
                        case 21:
                           measures = "Check X photo interrupter and connectors.";
                           break;
                    }                
                    break;
                 // Errors 5 and 21 give the same three checks here.
                 case Commands.GoToHomeZ: 
                    switch(errorCode){
                        case 4:
                           measures = "Check Z conveyer belt.\nCheck Z photo interrupter and connectors." ;
                           break;
                        case 5:
                           measures = "Check for obstructions.\nCheck Z conveyer belt.\nCheck Z photo interrupter and connectors." ;
                           break;
                        case 10:
                           measures = "Check for obstructions.\nCheck motor encoder and connectors." ;
                           break;
                        case 21:
                           measures = "Check for obstructions.\nCheck Z conveyer belt.\nCheck Z photo interrupter and connectors." ;
                           break;
                    }                
                    break;
                 case Commands.GoToHomeSyr:
                    switch(errorCode){
                          case 4:
                                measures = "Check syringe conveyer belt.\nCheck syringe photo interrupter and connectors.";
                                break;
                           case 10:
                                measures = "Check for obstructions.\nCheck motor encoder and connectors." ;
                                break;
                            case 21:
                                measures = "Check syringe conveyer belt.\nCheck syringe photo interrupter and connectors.";
                                break;
                        }                    
                    break;
                 // Error 1 (parameters out of range) points to the stored settings rather than to
                 // hardware.
                 case Commands.MoveRelativeX:
                    switch(errorCode){
                       case 1:
                          measures = "Check settings in database.";
                          break;
                       case 2:
                          measures = "Check X photo interrupter and connectors.";
                          break;
                       case 10:
                          measures = "Check for obstructions.\nCheck motor encoder and connectors." ;
                          break;
                       case 11:
                          measures = "Check for obstructions.\nCheck conveyer belt.\nCheck motor encoder and connectors." ;
                          break;
                       case 18:
                          measures = "Check z photo interrupter and connectors.\nCheck Z conveyer belt.";
                          break;
                    }
                    break;
                 case Commands.MoveRelativeZ:
                    switch(errorCode){
                        case 2:
                            measures = "Check photo interrupter and connectors." ;
                            break;
                        case 5:
                           measures = "Check for obstructions.\nCheck photo interrupter and connections.";
                           break;
                        case 10:
                           measures = "Check for obstructions.\nCheck motor encoder and connectors." ;
                           break;
                        case 11:
                           measures = "Check for obstructions.\nCheck conveyer belt.\nCheck motor encoder and connectors." ;
                           break;
                    }
                    break;
                 case Commands.MoveRelativeSyr:
                    switch(errorCode){
                          case 2:
                                measures = "Check photo interrupter and connectors.";
                                break;
                           case 10:
                                measures = "Check for obstructions.\nCheck motor encoder and connectors." ;
                                break;
                            case 11:
                                measures = "Check for obstructions.\nCheck conveyer belt.\nCheck motor encoder and connectors." ;
                                break;
                        }                    
                    break;
                 case Commands.MoveZRelativeCannula:
                    switch(errorCode){
                        // Error 3 has an explicit case but sets nothing, so it returns the default
                        // "No measures to recommend" just like an unlisted code.
                        case 3:
                           break;
                        case 2:
                            measures = "Check photo interrupter and connectors.";
                            break;
                        case 4:
                            measures = "Check Z conveyer belt.\nCheck cannula sensor photo interrupter and connectors.";
                            break;
						case 5:
                           measures = "Check for obstructions.\nCheck cannula sensor photo interrupter and connectors.\nCheck database settings.";
                           break;
                        case 10:
                           measures = "Check for obstructions.\nCheck motor encoder and connectors." ;
                           break;
                        case 11:
                           measures = "Check for obstructions.\nCheck conveyer belt.\nCheck motor encoder and connectors." ;
                           break;
                    }
                    break;
                 case Commands.MoveRelativeWashPump:
                    switch(errorCode){
                        case 2:
                            measures = "Check photo interrupter and connectors.";
                            break;
                        case 10:
                            measures = "Check for obstructions.\nCheck motor encoder and connectors." ;
                            break;
                        case 11:
                            measures = "Check for obstructions.\nCheck conveyer belt.\nCheck motor encoder and connectors." ;
                            break;
                    }
                    break;
                 // Error 4 here names the Z belt even though the command homes the wash syringe.
                 case Commands.GoToHomeWash:
                    switch(errorCode){
                        case 4:
                            measures = "Check Z conveyer belt.\nCheck photo interrupter and connectors.";
                            break;
                        case 10:
                            measures = "Check for obstructions.\nCheck motor encoder and connectors." ;
                           break;
                        case 21:
                           measures = "Check for obstructions.\nCheck conveyer belt.\nCheck photo interrupter and connectors."; 
                           break;
                    }
                    break;

                // All seven analog read commands share one advice table through case fall-through.
                // Only errors 25 and 27 produce text.
                case Commands.GetDetecSig:
                case Commands.GetDetecTemp:
                case Commands.GetRefVoltage:
                case Commands.Get5V:
                case Commands.Get24V:
                case Commands.Get0V:
                case Commands.GetTemp:
                    switch(errorCode){ 
                        case 25:
                        case 27:
                              measures =  "Report to MILEDEX.";
                              break;
                        }
                    break;
                // Only error 10 (encoder timeout) has advice for the waste pump, and it points to
                // the wash-bin sensor and tubing rather than an encoder.
                case Commands.RunWastePump:
                    switch(errorCode){
                        case 10:
                            measures = "Check the wash bin sensor, wipe it off\nCheck the waste tubing";
                            break;
                    }
                    break;
                case Commands.UpdateConfigFiles:
                    // Config-file errors 19, 20 and 26 share one answer. Other codes, including
                    // success 0, keep the default.
                    switch(errorCode){
                        case 19:
                        case 20:
                        case 26:
                            measures = "Check file integrity.\nReport to MILEDEX.";
                            break;
                    }
                    break;
                case Commands.GoToHomeReagent:
                    switch(errorCode){
                        case 4:
                            measures = "Check reagent conveyer belt.\nCheck reagent home photo interrupter and connectors.";
                            break;
                        case 10:
                            measures = "Check motor encoder and connectors.";
                            break;
                        case 21:
                            measures = "Check for obstructions.\nCheck conveyer belt.\nCheck photo interrupter and connectors.";
                            break;
                    }
                    break;
                case Commands.GoToHomeVial:
                    switch(errorCode){
                        case 4:
                            measures = "Check vial conveyer belt.\nCheck vial home photo interrupter and connectors.";
                            break;
                        case 10:
                            measures = "Check motor encoder and connectors.";
                            break;
                        case 21:
                            measures = "Check for obstructions.\nCheck conveyer belt.\nCheck photo interrupter and connectors.";
                            break;
                    }
                    break;
                // The reagent and vial rack tables are identical. Error 1 is the only case that
                // sends the user to position definitions in the database.
                case Commands.MoveRelativeReagent:
                    switch(errorCode){
                        case 1:
                            measures = "Report to MILEDEX.\nCheck definition of positions in the database.";
                            break;
                        case 2:
                            measures = "Check for obstructions.\nCheck conveyer belt.\nCheck photo interrupter and connectors.";
                            break;
                        case 10:
                            measures = "Check motor encoder and connectors.";
                            break;
                        case 11:
                            measures = "Check for obstructions.\nCheck conveyer belt.\nCheck motor encoder and connectors.";
                            break;
                    }
                    break;
                case Commands.MoveRelativeVial:
                    switch(errorCode){
                        case 1:
                            measures = "Report to MILEDEX.\nCheck definition of positions in the database.";
                            break;
                        case 2:
                            measures = "Check for obstructions.\nCheck conveyer belt.\nCheck photo interrupter and connectors.";
                            break;
                        case 10:
                            measures = "Check motor encoder and connectors.";
                            break;
                        case 11:
                            measures = "Check for obstructions.\nCheck conveyer belt.\nCheck motor encoder and connectors.";
                            break;
                    }
                    break;
                    
            }
            // Always returns a non-empty string: either a matched suggestion with "\n"-separated
            // steps or the default text.
            return measures;
        }
    }
}
