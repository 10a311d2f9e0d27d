/// <summary>
/// One mall listing: item, quantity, purchase limits, prices and a sale window. startTime and
/// endTime are OLE Automation date numbers, whose whole part counts days and whose fraction is the
/// time of day. startDate and endDate convert them to DateTime on each read.
/// </summary>
public struct MallData
{
	public System.DateTime startDate
	{
		get
		{
			return System.DateTime.FromOADate(startTime);
		}
	}
	
	public System.DateTime endDate
	{
		get
		{
			return System.DateTime.FromOADate(endTime);
		}
	}
	
	// Point
	public ushort id;
	
	// Info
	public byte open;
	public byte kind;
	public uint itemId;
	public uint itemNum;
	public byte storeTypeStr;
	public ushort sortOrder;
	public byte itemTag;
	
	//Limited
	public byte limitedType;
	public ushort limitedTimes;
	public ushort limitDayBuyFlag;
	
	public byte buyLimitType;
	public byte buyLimitLevel;
	
	// Cost
	public byte costType;
	public uint anotherItemId;
	public uint originPrice;
	public uint discountPrice;
	public uint monthCardPrice;
	public byte saleType;
	public double startTime;
	public double endTime;
	public byte showCount;
	public byte SaleCycleDay; // 持續販賣時間
}
