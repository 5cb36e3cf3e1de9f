/*
 * Describes one tradable commodity. CommodityDataObject holds its type, flow and macro data, price
 * limits, display ranges and display strings, with oil-oriented defaults, and Commodity wraps it.
 * The constructor creates only the data object, so Init must run before Reset. Init creates the
 * FlowData and MacroData that Reset calls, each pointed at a JSON file in persistentDataPath named
 * after the commodity type. GetSupplyDemandSupporting builds a forecast sentence for a supply or
 * demand change.
 */
using UnityEngine;
using System;

public class CommodityDataObject
{
	public CommodityType type;
    public FlowData flowData;
    public MacroData macroData;
	public string macroProduct;

    public string Name = "Oil";
    public float startPrice = 50f;
    public float maxPrice = 100f;
    public float minPrice = 30f;
    /// <summary>
    /// Scales a fractional change to displayed units: 0.0125 becomes 12,500 in
    /// GetSupplyDemandSupporting.
    /// </summary>
    public float commodityUnitToPercent = 1000000f;
    public string supplyProduct = "PELVIREN WORLD OIL\nSUPPLY DATA PORTAL";
    public string demandProduct = "PELVIREN WORLD ENERGY\nDEMAND FORECAST PORTAL";
    public string supplyProductSource1 = "OPEC";
    public string supplyProductSource2 = "non-OPEC";
    public string demandProductSource1 = "OECD";
    public string demandProductSource2 = "non-OECD";
    public string flowTitle = "Trade Flows";
    public string flowProduct = "OBRENIX Global Selmeza\ncFlow Module";
    public string volProduct = "PELVIREN WORLD OIL\nMARKET FORECAST";
    public float minDisplayRange = 8f;
    public float displayRangePadding = 8f;
    public float displayRangeMaxUnusedSpace = 14f;
    public float introLineMultipler = 1f;
    public string leaderboardTitle = "Leaderboard";
    public string leaderboardSubtitle = "Top Traders";
    public string demandIcon = "demandTool";
    public string supplyIcon = "supplyTool";
    public string flowIcon = "flowTool";
}

public class Commodity
{
    public CommodityDataObject data;

	public Commodity ()
	{
		this.data = new CommodityDataObject ();
	}

	public void Init ()
	{
		this._CreateFlowData ();
		this._CreateMacroData ();
	}

	public void Reset ()
	{
		this.data.flowData.Reset ();
		this.data.macroData.Reset ();
	}

	public string GetSupplyDemandSupporting (float percentage, SupplyDemandType type, string direction)
	{
		float barrelPercentToBarrel = this.data.commodityUnitToPercent;
		// The sign is dropped after rounding, so -0.002 and 0.002 both give 2,000. A value that
		// rounds to zero formats as an empty string under #,#, and the group separator follows the
		// current culture.
		string barrelVal = Mathf.Abs(Mathf.Round(percentage * barrelPercentToBarrel)).ToString("#,#");

		string source = string.Empty;
        if(type == SupplyDemandType.SUPPLY)
        {
			// Picks source 1 when RandomInt(0,1) returns 1, otherwise source 2. A type that is
			// neither supply nor demand leaves the source empty.
			source = MathsTools.RandomInt(0,1) == 1 ? this.data.supplyProductSource1 : this.data.supplyProductSource2;
        }
        else if (type == SupplyDemandType.DEMAND)
        {
			source = MathsTools.RandomInt(0,1) == 1 ? this.data.demandProductSource1 : this.data.demandProductSource2;
        }

        // Oil names the source and says production or consumption. LNG ignores both and always
        // speaks of consumption in million tonnes. Any other commodity type returns an empty
        // string, and direction must not be null.
        if (this.data.type == CommodityType.OIL)
        {
            return "OBRENIX Global Selmeza analysis forecasts a "+direction.ToLower() +
				" of " + barrelVal + " barrels in " +
                source + (type == SupplyDemandType.SUPPLY ? " production" : " consumption") + " around this period."; 
        }
        else if (this.data.type == CommodityType.LNG)
        {
            return "OBRENIX Global Selmeza analysis forecasts a "+direction.ToLower() +
				" of " + barrelVal + " million tonnes of LNG consumption around this period.";
        }
        else
        {
            return string.Empty;
        }
	}

	public string GetName ()
	{
		// The lowercased enum name, so OIL gives oil, which also forms the data file names.
		return this.data.type.ToString ().ToLower ();
	}

	private void _CreateFlowData ()
	{
		// For OIL this is persistentDataPath/oil_flow.json; the macro file follows the same
		// pattern with _macro.
		String filePath = Application.persistentDataPath + "/" + this.GetName().ToLower() + "_flow.json";

		this.data.flowData = new FlowData (filePath);
	}

	private void _CreateMacroData ()
	{
		String filePath = Application.persistentDataPath + "/" + this.GetName().ToLower() + "_macro.json";

		this.data.macroData = new MacroData (filePath);
	}
}
