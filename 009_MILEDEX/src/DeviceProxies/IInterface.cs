/*
 * Declares callbacks for a vial pattern change with old and new patterns, injected rack
 * information, and a cell wash request.
 */
using MILEDEX.CoreLibrary;

namespace MILEDEX.DeviceProxies
{
    internal delegate void OnVialsChangedDelegate(uint oldVialPattern, uint newVialPattern);
    internal delegate void DispatchRackInjectedInformationDelegate(Rack aRack);
    internal delegate void CellNeedsWashDelegate();
}
