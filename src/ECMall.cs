/*
 * Loads four independent shop catalogues (cash, gold, reputation and present) from XML config
 * files and answers lookups on them. Each kind has its own item map keyed by item ID and its own
 * catalogue tree. LoadMallData picks the pair for a kind, clears it, fills items and catalogues
 * from the file, then resolves each catalogue entry to its item's template ID. Init loads the four
 * kinds in order. The getters, template-ID searches and catalogue accessors read these stores
 * directly, so they reflect whatever the latest load left behind. ECMallItem, ECMallCatalog and
 * ECMallCatalogItem are the plain records the parser fills.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ECMall
{
	/// <summary>
	/// These values double as the type argument of LoadMallData, where any other integer is treated
	/// like PRESENT.
	/// </summary>
	public enum LOADTYPE
	{
		CASH,
		GOLD,
		REPU,
		PRESENT,
	}
	
	/// <summary>
	/// Holds cash items keyed by ID. The _Gold, _Repu and _Present maps below use the same layout
	/// for the other kinds.
	/// </summary>
	private Dictionary<int, ECMallItem> ItemMap = new Dictionary<int, ECMallItem>();
	
	/// <summary>
	/// Holds the top-level cash catalogues in file order; each holds either items or subcatalogues.
	/// </summary>
	private List<ECMallCatalog> CatalogList = new List<ECMallCatalog>();

	// 元宝商城
	private Dictionary<int, ECMallItem> ItemMap_Gold = new Dictionary<int, ECMallItem>();

	private List<ECMallCatalog> CatalogList_Gold = new List<ECMallCatalog>();

	// 荣誉商城
	private Dictionary<int, ECMallItem> ItemMap_Repu = new Dictionary<int, ECMallItem>();

	private List<ECMallCatalog> CatalogList_Repu = new List<ECMallCatalog>();

	// 贈品商城
	private Dictionary<int, ECMallItem> ItemMap_Present = new Dictionary<int, ECMallItem>();

	private List<ECMallCatalog> CatalogList_Present = new List<ECMallCatalog>();

	public int focusKind{get;set;}

	/// <summary>
	/// Returns the cash item with this ID, or null when no such ID was loaded. The three variants
	/// below do the same on their own kind's map.
	/// </summary>
	public ECMallItem GetItem(int iID)
	{
		ECMallItem item;
		if ( ItemMap.TryGetValue(iID, out item) == false )
		{
			return null;
		}
		
		return item;
	}
	
	public ECMallItem GetItem_Gold(int iID)
	{
		ECMallItem item;
		if ( ItemMap_Gold.TryGetValue(iID, out item) == false )
		{
			return null;
		}
		
		return item;
	}
	
	public ECMallItem GetItem_Repu(int iID)
	{
		ECMallItem item;
		if ( ItemMap_Repu.TryGetValue(iID, out item) == false )
		{
			return null;
		}
		
		return item;
	}
	
	public ECMallItem GetItem_Present(int iID)
	{
		ECMallItem item;
		if ( ItemMap_Present.TryGetValue(iID, out item) == false )
		{
			return null;
		}
		
		return item;
	}
	
	/// <summary>
	/// Scans every cash item in turn. Without bChooseLowestPrice it returns the first match in
	/// dictionary enumeration order. With it, it returns the match with the smallest CurrentPrice,
	/// keeping the earlier one on ties. Returns null when no item has this template ID. The three
	/// variants below repeat this on their own maps.
	/// </summary>
	public ECMallItem FindItemByTid(int tid, bool bChooseLowestPrice = false)
	{
		ECMallItem retItem = null;
		foreach(var kvPair in ItemMap) 
		{
			if(kvPair.Value.TemplID == tid) 
			{
				if(!bChooseLowestPrice) 
				{
					return kvPair.Value;
				}
				else 
				{
					if(retItem == null || kvPair.Value.CurrentPrice < retItem.CurrentPrice) 
					{
						retItem = kvPair.Value;
					}
				}
			}
		}
		return retItem;
	}
	
	public ECMallItem FindItemByTid_Gold(int tid, bool bChooseLowestPrice = false)
	{
		ECMallItem retItem = null;
		foreach(var kvPair in ItemMap_Gold) 
		{
			if(kvPair.Value.TemplID == tid) 
			{
				if(!bChooseLowestPrice) 
				{
					return kvPair.Value;
				}
				else 
				{
					if(retItem == null || kvPair.Value.CurrentPrice < retItem.CurrentPrice) 
					{
						retItem = kvPair.Value;
					}
				}
			}
		}
		return retItem;
	}
	
	public ECMallItem FindItemByTid_Repu(int tid, bool bChooseLowestPrice = false)
	{
		ECMallItem retItem = null;
		foreach(var kvPair in ItemMap_Repu) 
		{
			if(kvPair.Value.TemplID == tid) 
			{
				if(!bChooseLowestPrice) 
				{
					return kvPair.Value;
				}
				else 
				{
					if(retItem == null || kvPair.Value.CurrentPrice < retItem.CurrentPrice) 
					{
						retItem = kvPair.Value;
					}
				}
			}
		}
		return retItem;
	}
	
	public ECMallItem FindItemByTid_Present(int tid, bool bChooseLowestPrice = false)
	{
		ECMallItem retItem = null;
		foreach(var kvPair in ItemMap_Present) 
		{
			if(kvPair.Value.TemplID == tid) 
			{
				if(!bChooseLowestPrice) 
				{
					return kvPair.Value;
				}
				else 
				{
					if(retItem == null || kvPair.Value.CurrentPrice < retItem.CurrentPrice) 
					{
						retItem = kvPair.Value;
					}
				}
			}
		}
		return retItem;
	}
	
	/// <summary>
	/// Returns the live list rather than a copy, so a later load changes what callers hold and
	/// caller edits change the store.
	/// </summary>
	public List<ECMallCatalog> GetCatalogList()
	{
		return CatalogList;
	}
	
	public List<ECMallCatalog> GetCatalogList_Gold()
	{
		return CatalogList_Gold;
	}
	
	public List<ECMallCatalog> GetCatalogList_Repu()
	{
		return CatalogList_Repu;
	}
	
	public List<ECMallCatalog> GetCatalogList_Present()
	{
		return CatalogList_Present;
	}

    /// <summary>
    /// Maps a catalogue name to a gender value and is filled only while loading the present kind.
    /// LoadMallData never clears it, so names from earlier loads stay and a reload overwrites
    /// entries with the same name.
    /// </summary>
    private Dictionary<string, int> PresentCatalog_Gender = new Dictionary<string, int>();
    public int GetPresentCatalog_Gender(string catalogName)
    {
        if (PresentCatalog_Gender.ContainsKey(catalogName))
            return PresentCatalog_Gender[catalogName];
        // Returns 2 for names with no recorded gender value.
        return 2;
    }

	public bool LoadMallData(int type)
	{
		Dictionary<int, ECMallItem> _ItemMap;
		List<ECMallCatalog> _CatalogList;
		string configPath;
		
		// Selects the item map, catalogue list and config file for the requested kind by
		// reference, so the parsing below writes straight into the chosen stores.
		if(type == (int)LOADTYPE.CASH)
		{
			_ItemMap = ItemMap;
			_CatalogList = CatalogList;
			configPath = "Configs/malldata.xml";
		}
		else if(type == (int)LOADTYPE.GOLD)
		{
			_ItemMap = ItemMap_Gold;
			_CatalogList = CatalogList_Gold;
			configPath = "Configs/malldata_Gold.xml";
		}
		else if(type == (int)LOADTYPE.REPU)
		{
			_ItemMap = ItemMap_Repu;
			_CatalogList = CatalogList_Repu;
			configPath = "Configs/malldata_Repu.xml";
		}
		else
		{
			_ItemMap = ItemMap_Present;
			_CatalogList = CatalogList_Present;
			configPath = "Configs/malldata_Present.xml";
		}
		
		//清空
		_ItemMap.Clear();
		// Clearing first makes a load replace earlier data rather than merge with it. If parsing
		// throws part way, the kind is left partly filled.
		_CatalogList.Clear();
		
		// 解析XML文件
        Mono.Xml.SecurityParser xmlParser = new Mono.Xml.SecurityParser();
		// Reads the whole file into a string and parses it into a SecurityElement tree. The root's
		// item_list and mall_tree sections are handled in whichever order they appear.
		xmlParser.LoadXml(AFileWrapper.af_ReadAllText(configPath));
		System.Security.SecurityElement xmlFile = xmlParser.ToXml();
		
		foreach(System.Security.SecurityElement xmlItem in xmlFile.Children)
		{
			if(xmlItem == null)
				continue;
			
			// 大类
			if(xmlItem.Tag == "item_list")
			{
				foreach(System.Security.SecurityElement xmlItem1 in xmlItem.Children)
				{
					if(xmlItem1 == null)
						continue;
					
					ECMallItem iteminfo = new ECMallItem();
					// Each child of item_list becomes one item. Its ID comes from the id attribute
					// and every other field from a child element's value attribute; unknown tags
					// are ignored.
					iteminfo.ID = Convert.ToInt32(xmlItem1.Attribute("id"));
					
					// 小类
					foreach(System.Security.SecurityElement xmlItem2 in xmlItem1.Children)
					{
						if(xmlItem2 == null)
							continue;
						
						if(xmlItem2.Tag == "name")
						{
							iteminfo.Name = xmlItem2.Attribute("value");
						}
						else if(xmlItem2.Tag == "desc")
						{
							iteminfo.Desc = xmlItem2.Attribute("value");
						}
						else if(xmlItem2.Tag == "templ_id")
						{
							iteminfo.TemplID = Convert.ToInt32(xmlItem2.Attribute("value"));
						}
						else if(xmlItem2.Tag == "count")
						{
							string count = xmlItem2.Attribute("value");
							// An empty count value yields 0 rather than a conversion error.
							iteminfo.Count = count.Length > 0 ? Convert.ToInt32(count) : 0;
						}
						else if(xmlItem2.Tag == "is_new")
						{
							iteminfo.IsNew = Convert.ToBoolean(xmlItem2.Attribute("value"));
						}
						else if(xmlItem2.Tag == "is_hot")
						{
							iteminfo.IsHot = Convert.ToBoolean(xmlItem2.Attribute("value"));
						}
						else if(xmlItem2.Tag == "is_promote")
						{
							iteminfo.IsPromote = Convert.ToBoolean(xmlItem2.Attribute("value"));
						}
						else if(xmlItem2.Tag == "is_time_limit")
						{
							iteminfo.IsTimeLimit = Convert.ToBoolean(xmlItem2.Attribute("value"));
						}
						else if(xmlItem2.Tag == "original_price")
						{
							iteminfo.OriginalPrice = Convert.ToInt32(xmlItem2.Attribute("value"));
						}
						else if(xmlItem2.Tag == "restrict_level_min")
						{
							iteminfo.RestrictLevelMin = Convert.ToInt32(xmlItem2.Attribute("value"));
						}
						else if(xmlItem2.Tag == "restrict_level_max")
						{
							iteminfo.RestrictLevelMax = Convert.ToInt32(xmlItem2.Attribute("value"));
						}
						else if(xmlItem2.Tag == "restrict_vip_level_min")
						{
							iteminfo.RestrictVIPLevel = Convert.ToInt32(xmlItem2.Attribute("value"));
						}
						else if(xmlItem2.Tag == "restrict_prof")
						{
							string str = xmlItem2.Attribute("value");
							// The first two characters are dropped and the rest is read as hex, so
							// a value such as 0x1F gives 31.
							iteminfo.RestrictProf = UInt32.Parse(str.Substring(2), System.Globalization.NumberStyles.HexNumber);
						}
						else if(xmlItem2.Tag == "restrict_gender")
						{
							string str = xmlItem2.Attribute("value");
							iteminfo.RestrictGender = UInt32.Parse(str.Substring(2), System.Globalization.NumberStyles.HexNumber);
						}
						else if(xmlItem2.Tag == "sell_begin_time")
						{
							iteminfo.SellBeginTime = Convert.ToInt32(xmlItem2.Attribute("value"));
						}
						else if(xmlItem2.Tag == "sell_end_time")
						{
							iteminfo.SellEndTime = Convert.ToInt32(xmlItem2.Attribute("value"));
						}
						else if(xmlItem2.Tag == "need_input_num")
						{
							// BuyType is 0 unless need_input_num is true, which makes it 1.
							iteminfo.BuyType = 0; // 一次购买
							bool bNeedInputNum = Convert.ToBoolean(xmlItem2.Attribute("value"));
							if(bNeedInputNum) 
							{
								iteminfo.BuyType = 1; // 数量购买
							}
						}
						else if(xmlItem2.Tag == "cmn_uselimit_to_buy")
						{
							iteminfo.cmn_uselimit_to_buy = Convert.ToInt32(xmlItem2.Attribute("value"));
						}
						else if(xmlItem2.Tag == "payments")
						{
							// Only the first payment child is read. An empty id attribute leaves
							// PaymentID at 0.
							System.Security.SecurityElement paymentElement = xmlItem2.Children[0] as System.Security.SecurityElement;
							
							iteminfo.PaymentType = Convert.ToInt32(paymentElement.Attribute("type"));
							
							iteminfo.PaymentID = 0;
							string val = paymentElement.Attribute("id");
							if(val.Length > 0)
							{
								iteminfo.PaymentID = Convert.ToInt32(val);
							}
							iteminfo.CurrentPrice = Convert.ToInt32(paymentElement.Attribute("price"));
						}
					}
					
					// On a duplicate ID the first item read is kept and the later one is only
					// logged.
					if(_ItemMap.ContainsKey(iteminfo.ID))
					{
						Debug.Log(string.Format("Failed to add duplicate mall item, ID: {0}", iteminfo.ID));
					}
					else 
					{
						_ItemMap[iteminfo.ID] = iteminfo;
					}
				}
			}
			// 目录
			else if(xmlItem.Tag == "mall_tree")
			{
				foreach(System.Security.SecurityElement xmlItem1 in xmlItem.Children)
				{
					if(xmlItem1 == null)
						continue;
					
					ECMallCatalog catalog = new ECMallCatalog();
					// Each child of mall_tree becomes one top-level catalogue, named by its name
					// attribute.
					catalog.Name = xmlItem1.Attribute("name");

                    if (type == (int)ECMall.LOADTYPE.PRESENT)
                    {
                        string gender = xmlItem1.Attribute("gender");
                        if (!string.IsNullOrEmpty(gender))
                        {
                            PresentCatalog_Gender[catalog.Name] = int.Parse(gender);
                        }
                    }

					if(xmlItem1.Children != null)
					{
						// Once a catalog child is seen, later item children of this catalogue are
						// skipped, but items listed before it were already added. bItemValid then
						// records whether the catalogue had no catalog children. A catalogue with
						// no children at all keeps bItemValid false.
						bool bAddItem = true;
						
						foreach(System.Security.SecurityElement xmlItem2 in xmlItem1.Children)
						{
							if(xmlItem2 == null)
								continue;
							
							if(xmlItem2.Tag == "catalog")
							{
								bAddItem = false;
								
								ECMallCatalog subCatalog = new ECMallCatalog();
								subCatalog.Name = xmlItem2.Attribute("name");
								// Subcatalogues are always marked valid. Every child of a
								// subcatalogue is read as an item, whatever its tag.
								subCatalog.bItemValid = true;
								
								if(xmlItem2.Children != null)
								{
									foreach(System.Security.SecurityElement xmlItem3 in xmlItem2.Children)
									{
										if(xmlItem3 == null)
											continue;
										
										ECMallCatalogItem catalogItem = new ECMallCatalogItem();
										catalogItem.ID = Convert.ToInt32(xmlItem3.Attribute("id"));
										catalogItem.ShowModel = Convert.ToBoolean(xmlItem3.Attribute("showmodel"));
										subCatalog.ItemList.Add(catalogItem);
									}
								}
								
								catalog.catalogList.Add(subCatalog);
							}
							else if(xmlItem2.Tag == "item")
							{
								if(bAddItem)
								{
									ECMallCatalogItem catalogItem = new ECMallCatalogItem();
									catalogItem.ID = Convert.ToInt32(xmlItem2.Attribute("id"));
									catalogItem.ShowModel = Convert.ToBoolean(xmlItem2.Attribute("showmodel"));
									catalog.ItemList.Add(catalogItem);
								}
							}
						}
						
						catalog.bItemValid = bAddItem;
					}
					
					_CatalogList.Add(catalog);
				}
			}
		}
		
		// Runs only after both sections are parsed, so catalogue entries resolve whatever the
		// section order in the file. It covers top-level items and one level of subcatalogue
		// items.
		for(int i = 0; i < _CatalogList.Count; i++)
		{
			ECMallCatalog catalog = _CatalogList[i];
			
			foreach(ECMallCatalogItem catalogItem in catalog.ItemList)
			{
				ECMallItem mallItem;
				if(type == (int)LOADTYPE.CASH)
				{
					mallItem = GetItem(catalogItem.ID);
				}
				else if(type == (int)LOADTYPE.GOLD)
				{
					mallItem = GetItem_Gold(catalogItem.ID);
				}
				else if(type == (int)LOADTYPE.REPU)
				{
					mallItem = GetItem_Repu(catalogItem.ID);
				}
				else
				{
					mallItem = GetItem_Present(catalogItem.ID);
				}
				// Entries whose ID matches no loaded item get template ID 0.
				catalogItem.ItemTID = (mallItem == null ? 0 : mallItem.TemplID);
			}
			
			foreach(ECMallCatalog cat in catalog.catalogList)
			{
				foreach(ECMallCatalogItem catalogItem in cat.ItemList)
				{
					ECMallItem mallItem;
					if(type == (int)LOADTYPE.CASH)
					{
						mallItem = GetItem(catalogItem.ID);
					}
					else if(type == (int)LOADTYPE.GOLD)
					{
						mallItem = GetItem_Gold(catalogItem.ID);
					}
					else if(type == (int)LOADTYPE.REPU)
					{
						mallItem = GetItem_Repu(catalogItem.ID);
					}
					else
					{
						mallItem = GetItem_Present(catalogItem.ID);
					}
					catalogItem.ItemTID = (mallItem == null ? 0 : mallItem.TemplID);
				}
			}
		}
		
		// The method returns true whenever it gets this far. A malformed value makes Convert or
		// Parse throw instead of returning false.
		return true;
	}
	
	/// <summary>
	/// Loads cash, gold, reputation and present data in that order, stopping at the first kind that
	/// reports failure.
	/// </summary>
	public virtual bool Init()
	{
		bool bResult = LoadMallData((int)LOADTYPE.CASH);
		if(!bResult)
		{
			Debug.Log("Failed to load  mall data");
			return false;
		}
		
		bResult = LoadMallData((int)LOADTYPE.GOLD);
		if(!bResult)
		{
			Debug.Log("Failed to load Gold mall data");
			return false;
		}
		
		bResult = LoadMallData((int)LOADTYPE.REPU);
		if(!bResult)
		{
			Debug.Log("Failed to load  Repu mall data");
			return false;
		}
		
		bResult = LoadMallData((int)LOADTYPE.PRESENT);
		if(!bResult)
		{
			Debug.Log("Failed to load  Presnet mall data");
			return false;
		}
		
		return true;
	}
}

/// <summary>
/// Holds one shop entry parsed from an item_list element. Fields absent from the XML keep their
/// defaults.
/// </summary>
public class ECMallItem
{
	public int ID;
	public string Name;
	public string Desc;
	public int TemplID;
	public int Count;
	public bool IsNew;
	public bool IsPromote;
	public bool IsHot;
	public bool IsTimeLimit;
	public int OriginalPrice;
	public int RestrictLevelMin;
	public int RestrictLevelMax;
	public int RestrictVIPLevel;
	public uint RestrictProf;
	public uint RestrictGender;
	public int SellBeginTime;
	public int SellEndTime;
	public int cmn_uselimit_to_buy;
    public int BuyType;
    public int PaymentType;
	public int PaymentID;
	public int CurrentPrice;
}

/// <summary>
/// Represents a catalogue node. bItemValid is true when it holds items directly rather than
/// subcatalogues in catalogList.
/// </summary>
public class ECMallCatalog
{
	public string Name;
	public bool bItemValid;
	public List<ECMallCatalog> catalogList = new List<ECMallCatalog>();
	public List<ECMallCatalogItem> ItemList = new List<ECMallCatalogItem>();	
}

/// <summary>
/// ItemTID is filled by LoadMallData's resolve pass from the item with this ID, or set to 0 if
/// there is none.
/// </summary>
public class ECMallCatalogItem
{
	public int ID;
	public int ItemTID;
	public bool ShowModel;
}
