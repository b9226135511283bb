namespace Avalonia.FreeDesktop.AtSpi.DBusXml
{
    // The AT-SPI event interfaces carry only signals, which the served object emits; they have no
    // methods or properties to implement, so these mark which of them an object serves.

    internal interface IOrgA11yAtspiEventDocument
    {
    }

    internal interface IOrgA11yAtspiEventFocus
    {
    }

    internal interface IOrgA11yAtspiEventKeyboard
    {
    }

    internal interface IOrgA11yAtspiEventMouse
    {
    }

    internal interface IOrgA11yAtspiEventTerminal
    {
    }

    internal interface IOrgA11yAtspiEventWindow
    {
    }
}
