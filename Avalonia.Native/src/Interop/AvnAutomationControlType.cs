/*
 * Lists the control roles an automation element can report across the native interop boundary,
 * each with an explicit integer value so the number passed for a member stays fixed.
 */
using MicroCom.Runtime;
using Avalonia.Native.Interop;

namespace Avalonia.Native.Interop
{
    internal enum AvnAutomationControlType
    {
        /// <summary>
        /// Zero is the enum's default value, so an uninitialized field or
        /// default(AvnAutomationControlType) reads as AutomationNone.
        /// </summary>
        AutomationNone = 0,
        AutomationButton = 1,
        AutomationCalendar = 2,
        AutomationCheckBox = 3,
        AutomationComboBox = 4,
        AutomationComboBoxItem = 5,
        AutomationEdit = 6,
        AutomationHyperlink = 7,
        AutomationImage = 8,
        AutomationListItem = 9,
        AutomationList = 10,
        AutomationMenu = 11,
        AutomationMenuBar = 12,
        AutomationMenuItem = 13,
        AutomationProgressBar = 14,
        AutomationRadioButton = 15,
        AutomationScrollBar = 16,
        AutomationSlider = 17,
        AutomationSpinner = 18,
        AutomationStatusBar = 19,
        AutomationTab = 20,
        AutomationTabItem = 21,
        AutomationText = 22,
        AutomationToolBar = 23,
        AutomationToolTip = 24,
        AutomationTree = 25,
        AutomationTreeItem = 26,
        AutomationCustom = 27,
        AutomationGroup = 28,
        AutomationThumb = 29,
        AutomationDataGrid = 30,
        AutomationDataItem = 31,
        AutomationDocument = 32,
        AutomationSplitButton = 33,
        AutomationWindow = 34,
        AutomationPane = 35,
        AutomationHeader = 36,
        AutomationHeaderItem = 37,
        AutomationTable = 38,
        AutomationTitleBar = 39,
        AutomationSeparator = 40,
        AutomationExpander = 41,
        /// <summary>
        /// Values run from 0 to 42 with no gaps, so a new member takes 43; renumbering an existing
        /// member would change the integer it crosses the boundary as.
        /// </summary>
        AutomationScrollViewer = 42,
    }
}
