/*
 * Reads platform settings from XML files in streaming assets and caches them in static fields.
 * GetPlatForm supplies the platform name, and that name selects a section of
 * all_platform_config.xml. GetConfig looks up named children of that section, and the readers for
 * resource update and expansion packs use it. A resource update section set through
 * SetResourceUpdateConfig takes precedence over the file.
 */
using System.Security;
using System;
using System.IO;
using System.Collections.Generic;

public static class PlatformConfig {
    static string m_platformString = null;
	static string m_specialRegion = null;

    static SecurityElement m_allConfig = null;

    //资源更新
    static SecurityElement m_updateConfig = null;

	static PlatformConfig()
    {
    }

    public static string GetPlatForm()
    {
        // A failed read leaves the field null, so the next call tries the file again.
        if(m_platformString == null)
        {
            try
            {
                string configText = StreamingAssetHelper.ReadFileText(Path.Combine("config","platform.xml"));
                SecurityElement xmlElement = Mono.Xml.MonoSecurityElement.FromString(configText);
                // A missing value attribute throws inside the try and is logged the same way as a
                // read error.
                m_platformString = xmlElement.Attributes["value"].ToString();

			}
            catch(Exception e)
            {
				UnityEngine.Debug.Log("@@error platform.xml:" + e.Message);
            }
            // This check runs even after an error. A null name fails it and is returned unchanged.
            if (m_platformString == "default")
            {
                //输出平台到QA
                m_platformString = "android-qa";
            }
        }
        return m_platformString;
    }

	//获取特殊区域
	public static string GetSpecialRegion()
	{
		// There is no try here, so read and parse errors propagate. A missing attribute caches an
		// empty string, so the file is read only once.
		if (m_specialRegion == null)
		{
			//配置文件
			string configText = StreamingAssetHelper.ReadFileText(Path.Combine("config", "platform.xml"));
			SecurityElement xmlElement = Mono.Xml.MonoSecurityElement.FromString(configText);

			//增加特殊内容
			if (xmlElement.Attributes["special_region"] != null)
			{
				m_specialRegion = xmlElement.Attributes["special_region"].ToString();
			}
			else
			{
				m_specialRegion = string.Empty;
			}
		}
		return m_specialRegion;
	}

    static SecurityElement GetAllConfig()
    {
        if (m_allConfig == null)
        {
            string configText = StreamingAssetHelper.ReadFileText(Path.Combine("config","all_platform_config.xml"));
            // If no child carries the platform name as its tag, the field stays null and the
            // lookup runs again on the next call.
            m_allConfig = Mono.Xml.MonoSecurityElement.FromString(configText).SearchForChildByTag(PlatformConfig.GetPlatForm());
            
        }
        return m_allConfig;
    }

    public static SecurityElement GetConfig(string configName)
    {
        return GetAllConfig().SearchForChildByTag(configName);
    }

    /// <summary>
    /// 设置热更检查地址。
    /// </summary>
    /// <param name="config"></param>
    public static void SetResourceUpdateConfig(SecurityElement config)
    {
        m_updateConfig = config;
    }

    /// <summary>
    /// 获取热更检查地址
    /// </summary>
    /// <returns></returns>
    public static SecurityElement GetResourceUpdateConfig()
    {
        // Passing null to SetResourceUpdateConfig makes this fall back to the resource_update
        // section again.
        return m_updateConfig ?? GetConfig("resource_update");
    }

    //获取为扩展包的信息
    public static ExpansionPackInfo[] GetExpansionPackInfoList()
    {
        List<ExpansionPackInfo> infos = new List<ExpansionPackInfo>();
        SecurityElement expansionPackInfo = GetConfig("expansion_pack");
        if (expansionPackInfo == null || expansionPackInfo.Children == null)
            return infos.ToArray();
        foreach(SecurityElement sec in expansionPackInfo.Children)
        {
            // Each child needs all four attributes. A missing key gives null from the attribute
            // table, and ToString on it throws.
            string id   = sec.Attributes["id"].ToString();
            string name = sec.Attributes["name"].ToString();
            string url  = sec.Attributes["url"].ToString();
            string md5  = sec.Attributes["md5"].ToString();
            infos.Add(new ExpansionPackInfo(id,name,url,md5));
        }
        return infos.ToArray();
    }
}
