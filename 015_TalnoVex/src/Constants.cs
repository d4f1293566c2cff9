namespace TalnoVex
{
    public class Constants
    {
        // The time in milliseconds between each polling of the control MSP 
        // waiting for a motor to change state to flag signaling ... 
        internal const byte MSP_CONTROL_WAIT_MS = 50;
        
        // Limits for the Step size parameter
        internal const byte MAX_STEP_SIZE = 255;
        /// <summary>
        /// Together with MAX_STEP_SIZE this spans the whole byte range, so any byte is a valid step
        /// size.
        /// </summary>
        internal const byte MIN_STEP_SIZE = 0;

        // When polling the PIC, this is the number of times before timeout trying to move a stepper motor - if there's no movement
        internal const byte MAX_TIMEOUT_COUNTER_STEPPER_MOTOR = 100;
        
        // Command bits for the control MSP
        internal const byte COMMAND_BITS = 0x80;
        /// <summary>
        /// COMMAND_TYPE selects the high nibble of a command byte, and COMMAND_ENUM selects the low
        /// nibble. For example 0x93 is type 0x90 (SINGLE_COMMAND_RETURNS_DATA) with enum 3.
        /// </summary>
        internal const byte COMMAND_TYPE = 0xF0;
        internal const byte COMMAND_ENUM = 0x0F;
        internal const byte SINGLE_COMMAND = 0x80;
        internal const byte SINGLE_COMMAND_RETURNS_DATA = 0x90;
        internal const byte COMMAND_WITH_DATA = 0xA0;
        internal const byte COMMAND_WITH_DATA_RETURNS_DATA = 0xB0;
        internal const byte COMMAND_DATA_TYPE = 0xE0;
        internal const byte COMMAND_DATA_SIZE = 0xC0;
        internal const byte COMMAND_DATA_NIBBLE = 0xE0;
        internal const byte MAX_DATA_IN_CMD = 0x1F;
        internal const byte DATA_FOLLOWS = 0x20;
        internal const byte USE_CRC_BYTES = 0x01;
        // RX buffer overhead (e.g. header, command summary, call summary and length)
        internal const byte RX_BUFFER_OVERHEAD = 4;
        
        // TX buffer sizes for different commands
        internal const byte TX_BUFFER_SIZE_MOVE_COMMAND = 14;
        internal const byte TX_BUFFER_SIZE_INITIALIZE_COMMAND = 4;
        internal const byte TX_BUFFER_SIZE_GET_POSITION_COMMAND = 8;
        internal const byte TX_BUFFER_SIZE_ADC_GET_SINGLE_VALUE = 9;
        internal const byte TX_BUFFER_SIZE_GET_TMC389_CONFIG = 19;

        // Return bits for the "GetStatus" command
        internal const byte MOTOR_RUNNING = 0x08;
        internal const byte MOTOR_ENCODER_TIMEOUT = 0x10;
        internal const byte MOTOR_FAULT = 0x20;
        public const byte MOTOR_AT_HOME = 0x40;
        public const byte MOTOR_AT_OTHER = 0x80;

        // Return bits for the "AdcGetSingleValue" command
        internal const byte ADC_ERROR = 0x40;
        internal const byte DATA_READY = 0x80;

        // Return bits for the "GetStateMSP" command
        internal const byte SPI_OVERFLOW = 0x01;
        internal const byte SPI_STATUS_ID = 0x02;
        internal const byte MSP_STATUS_ID = 0x04;
        internal const byte MSP_WATCHDOG_ERROR = 0x08;
        internal const byte SPI_ERROR = 0x10;
        internal const byte COMMAND_IN_PROGRESS = 0x20;
        internal const byte SPI_INIT = 0x40;
        internal const byte MSP_RESET_FLAG = 0x80;

        // Command to abort movement of motors and turn of fan and waste pump
        internal const byte ABORT_STEPPER_X_MASK = 0x01;
        internal const byte ABORT_STEPPER_Z_MASK = 0x02;
        internal const byte ABORT_STEPPER_SYR_MASK = 0x04;
        internal const byte ABORT_STEPPER_WASH_MASK = 0x08;
        internal const byte ABORT_DC_FAN_MASK = 0x10;
        internal const byte ABORT_STEPPER_REAGENT_MASK = 0x20;
        internal const byte ABORT_STEPPER_VIAL_MASK = 0x40;
        internal const byte ABORT_DC_WASTE_MASK = 0x80;


         //Logging flags
        internal const byte TALNOVEX_LOG_NOLOGGING = 0x00;
        internal const byte TALNOVEX_LOG_ERROR = 0x01;
        internal const byte TALNOVEX_LOG_WARNING = 0x02;
        internal const byte TALNOVEX_LOG_DIAGNOSE = 0x04;
        internal const byte TALNOVEX_LOG_COMMANDS = 0x08;
        internal const byte TALNOVEX_LOG_RESPONSE = 0x10;
        internal const byte TALNOVEX_LOG_ADC = 0x20;
        internal const byte TALNOVEX_LOG_COMMENT = 0x40;
        internal const byte TALNOVEX_LOG_DEBUG = 0x80;
        
        //Optimization flags
        internal const byte OPTIMIZATION_NONE = 0x00;
        internal const byte OPTIMIZATION_ENCODER = 0x01;
        internal const byte OPTIMIZATION_SEND = 0x02;
        internal const byte OPTIMIZATION_MOTOR_WAIT = 0x04;
        internal const byte OPTIMIZATION_GETSTATUS = 0x08;
        internal const byte OPTIMIZATION_POLLINGSYNC = 0x10;
        internal const byte OPTIMIZATION_BITBANKING = 0x20;
        
        // Steps and delays added to the original home position in the first round to make the top sensor move out of home position        
        internal const int LEAVE_HOME_FIRST_STEPS = 20000;
        
        // Steps and delays added to the original home position in the following iterations
        internal const int LEAVE_HOME_ITERATION_STEPS = 3000;

        // Adc values
        internal const int ADC_CONVERSION_TIME = 125;//If not set correct, this the normal time will be used and processing time just will not be saved.
        internal const int DETECTOR_FETCH_LENGTH = 10;
        internal const int MAX_TIMEOUT_COUNTER_SINGLE_VALUE = 100;
        internal const int MAX_TIMEOUT_COUNTER_DETECTOR_SIGNAL = 12; // We can't detect 100ms delays any longer because the CPU Spikes to 100%.
        internal const int MAX_TIMEOUT_COUNTER_DETECTOR_LOOP = 10;
        
        // Detector singal array length
        internal const int MAX_DETECTOR_SIGNAL_ARRAY_LENGTH = 500;
        internal const int MAX_DETECTOR_FETCH_LENGTH = 10;

        public const int ENCODER_TRANSF_FAC = 38;
    }
}
