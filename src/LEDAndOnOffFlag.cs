namespace BraviLio;

/// <summary>
/// Values 0x00 to 0x0A are general status functions and 0x20 to 0x25 are connectivity status
/// functions. The numbers 0x0B to 0x1F are not defined here.
/// </summary>
public enum LEDOutputFunction : byte
{
    Off = 0x00,   // Status LED is always off / dark
    On = 0x01,   // Status LED is always on (continuous light)
    Frequency1Hz = 0x02,   // Flashes with 1Hz - constant user defined Red / Green ratio
    Frequency2Hz = 0x03,  // Flashes with 2Hz - constant user defined Red / Green ratio
    Frequency4Hz = 0x04,   // Flashes with 4Hz - constant user defined Red / Green ratio
    Frequency8Hz = 0x05,   // Flashes with 8Hz - constant user defined Red / Green ratio
    RFOn = 0x06,   // Flashes with user defined Red / Green ratio while RF is switched on
    AntennaError = 0x07,   // State is changed while an antenna error occurs - without handling - flashes with 1 Hz when state change occurs
    TagFound = 0x08,   // State is changed while an EPC tag has been found - without handling - flashes with 1Hz when state change occurs
    TagOperationSuccess = 0x09,   // State is changed while an tag operation has been successfully - without handling - flashes with 1Hz when state change occurs
    ProtocolAccess = 0x0a,    // Flashes while tags are readable with user defined Red / Green ratio

    KRAIStatus = 0x20,    // shows KRAI status (Off off--, green if all connected KRAIs are online, red if at least one connected KRAI is offline)  (current state)
    WiFiStatus = 0x21,    // shows WiFi status in KRAI status light interpretation) (current state)
    GSMStatus = 0x22,      // shows GSM status in KRAI status light interpretation) (current state)
    BluetoothStatus = 0x23,  // shows BT status in KRAI status light interpretation) (current state)
    EthernetLinkStatus = 0x24,       // shows LAN link state in KRAI status light interpretation) (current state - no blinking)
    GNSSStatus = 0x25,     // shows GNSS status in KRAI status light interpretation - Off no signal, green fix - buffer full, green blinking fix with valid time, orange 2D fix, red no tx device connected (emergency condition) (current state)    
}

/// <summary>
/// A value other than Auto fixes the colour and overrides whatever the configured LEDOutputFunction
/// would show.
/// </summary>
public enum LEDMode : byte
{
    Auto = 0x00,  // use the configured LED output function
    Off = 0x01,  // always off
    Green = 0x02,  // always green
    Red = 0x03,  // always red
    Orange = 0x04  // always orange
}

public enum OnOffFlag : byte
{
    Off = 0x00,
    On = 0x01
}
