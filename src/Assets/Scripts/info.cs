/*
 * Holds data parsed from server XML for ad banners, event banners, candy goods and user assets.
 * Each list class's Set walks a node list and builds one item per element of a given name from
 * that element's children; the items are then read by position. Banner and ad items also compare a
 * local image file's CRC with the server value to decide whether the image must be downloaded
 * again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

public class ADInfo
{
    public const int MAX_AD_BANNER_COUNT = 2;

    public int m_index;
    public int m_crc;
    public string m_imageServerPath;
    public string m_imageFileName;
    public string m_linkURL;

    CRCTool m_objCrc;

    /// <summary>
    /// Reads fields by element name; any element not listed is ignored.
    /// </summary>
    public ADInfo(XmlNodeList nodes)
    {
        string text;
        foreach (XmlNode node in nodes)
        {
            switch (node.Name)
            {                
                case "image_seq_no":
                    m_index = Tools.GetIntVal(node, 0);
                    break;
                case "image_url":
                    text = Tools.GetStringVal(node);
                    // The path keeps everything before the last slash and the file name keeps the
                    // slash itself, so img/ad/a.png gives img/ad and /a.png. A URL with no slash
                    // makes LastIndexOf return -1, and Substring then throws
                    // ArgumentOutOfRangeException.
                    int seperator = text.LastIndexOf("/");
                    m_imageServerPath = text.Substring(0, seperator);
                    m_imageFileName = text.Substring(seperator, text.Length - seperator);
                    break;
                case "link_url":
                    m_linkURL = Tools.GetStringVal(node);
                    break;
                case "crc_value":
                    m_crc = Tools.GetIntVal(node, 0);
                    break;
            }
        }
    }

    // CRC를 확인하여 다운로드할 리소스 여부를 판단한다
    public bool CheckNeedPatch(string strFile)
    {
        // 파일이 없으면 무조건 갱신 대상이 된다
        m_objCrc = CRCTool.instance;
        if (!File.Exists(strFile)) return true;

        // Any difference between the two CRCs, in either direction, marks the file for download.
        int resourceCrc = m_objCrc.GetCrcValue(strFile);
        return m_crc != resourceCrc;
    }
}

public class AdInfoList
{
    public List<ADInfo> m_list = new List<ADInfo>();

    /// <summary>
    /// Positions out of range return null instead of throwing.
    /// </summary>
    public ADInfo GetAt(int seq)
    {
        if (seq < 0 || seq >= m_list.Count)
            return null;
        return m_list[seq];
    }

    public int GetCount()
    {
        return m_list.Count;
    }

    /// <summary>
    /// Replaces the whole list; elements other than ADVERTISEMENT_BANNER_INFO are skipped, and the
    /// order follows the XML.
    /// </summary>
    public void Set(XmlNodeList nodes)
    {
        m_list.Clear();
        foreach (XmlNode node in nodes)
        {
            switch (node.Name)
            {
                case "ADVERTISEMENT_BANNER_INFO":
                    ADInfo info = new ADInfo(node.ChildNodes);
                    m_list.Add(info);
                    break;
            }
        }
    }
}

/// <summary>
/// A plain holder of the user's balances with no parsing or logic of its own.
/// </summary>
public class AssetInfo
{
    public int m_life;    
    public int m_cash;
    public int m_coin;
    public int m_vip;
    public int m_accept;
    public int m_candy;
    public int m_payLetter_cash;
    public DateTime m_lastRechargeTime = DateTime.Parse("2013-07-11 18:28:31.783");   

    public AssetInfo()
    {        
    }    
}

public class BannerInfo
{
    /// <summary>
    /// These values are compared against m_linkType, which comes from the banner_type element.
    /// </summary>
    public const int BANNER_LINK_URL = 0;
    public const int BANNER_LINK_LOGIC = 1;

    public long m_key;
    public string m_strPath = string.Empty;
    public string m_strFileName = string.Empty;
    /// <summary>
    /// Private, so only Set fills it and only CheckNeedPatch reads it.
    /// </summary>
    private int m_crc;
    public int m_linkType;
    public string m_linkURL = string.Empty;
    public int m_noShowTerm;

    CRCTool m_objCrc; 

    public BannerInfo()
    {
    }

    // CRC를 확인하여 다운로드할 리소스 여부를 판단한다
    public bool CheckNeedPatch(string strFile)
    {
        // 파일이 없으면 무조건 갱신 대상이 된다
        m_objCrc = CRCTool.instance;
        if (!File.Exists(strFile)) 
            return true;

        // Works the same way as in ADInfo: the local file is kept only when the two CRCs are
        // equal.
        int resourceCrc = m_objCrc.GetCrcValue(strFile);
        return m_crc != resourceCrc;
    }

    public void Set(XmlNodeList nodes)
    {
        string text;
        foreach (XmlNode node in nodes)
        {
            switch (node.Name)
            {
                case "image_no":
                    // image_no is read as a 64-bit value into m_key.
                    m_key = Tools.GetInt64Val(node);
                    break;
                case "image_url" :
                    text = Tools.GetStringVal(node);
                    // Splits the URL the same way as ADInfo: the file name starts with the slash,
                    // and a URL without a slash throws.
                    int seperator = text.LastIndexOf("/");
                    m_strPath = text.Substring(0, seperator);
                    m_strFileName = text.Substring(seperator, text.Length - seperator);
                    break;
                case "crc_value":
                    m_crc = Tools.GetIntVal(node, 0);
                    break;
                case "banner_type":
                    m_linkType = Tools.GetIntVal(node, 0);
                    break;
                case "link_url":
                    m_linkURL = Tools.GetStringVal(node);
                    break;
                case "banner_no_show_term":
                    m_noShowTerm = Tools.GetIntVal(node, 0);
                    break;
            }
        }
    }
}

public class BannerInfoList
{
    private List<BannerInfo> m_list = new List<BannerInfo>();

    public BannerInfoList() { }

    public void Clear()
    {
        m_list.Clear();
    }

    public void Add(BannerInfo obj)
    {
        m_list.Add(obj);
    }

    /// <summary>
    /// Clears the list first, then adds one BannerInfo through Add for each BANNER_IMAGE_INFO
    /// element.
    /// </summary>
    public void Set(XmlNodeList nodes)
    {
        m_list.Clear();
        foreach (XmlNode node in nodes)
        {
            switch (node.Name)
            {
                case "BANNER_IMAGE_INFO":
                    BannerInfo info = new BannerInfo();
                    info.Set(node.ChildNodes);                    
                    Add(info);
                    break;
            }
        }
    }

    /// <summary>
    /// Returns null for positions outside the list.
    /// </summary>
    public BannerInfo GetAt(int seq)
    {
        if (seq < 0 || seq >= m_list.Count)
            return null;
        return m_list[seq];
    }

    public int GetCount()
    {
        return m_list.Count;
    }
}

public class CandyGoodsList
{
    public List<CandyGoods> m_list = new List<CandyGoods>();
    CandyGoodsListSort m_sort = new CandyGoodsListSort();

    public CandyGoodsList() { }
    public int Count
    {
        get { return m_list.Count; }
    }

    public void Clear()
    {
        m_list.Clear();
    }

    /// <summary>
    /// There is no bounds check, so a bad position throws ArgumentOutOfRangeException from the
    /// list.
    /// </summary>
    public CandyGoods GetAt(int seq)
    {
        return m_list[seq];
    }

    /// <summary>
    /// Unlike the other lists, Set does not clear m_list, so calling it twice keeps both sets of
    /// goods; the merged list is then sorted by m_sortSeq.
    /// </summary>
    public void Set(XmlNodeList nodes)
    {
        foreach (XmlNode node in nodes)
        {
            switch (node.Name)
            {
                case "GIFTICON_INFO":
                    CandyGoods info = new CandyGoods(node.ChildNodes);
                    m_list.Add(info);
                    break;
            }
        }
        m_list.Sort(m_sort);
    }

}
public class CandyGoods
{
    public string m_index;
    public int m_price;         
    public string m_imgURL;     
    public int m_imgCrc;        
    public string m_desc;
    public int m_sortSeq;
    public string m_successMsg;

    /// <summary>
    /// Missing elements leave string fields null and numeric fields 0.
    /// </summary>
    public CandyGoods(XmlNodeList nodes)
    {
        foreach (XmlNode node in nodes)
        {
            switch (node.Name)
            {
                case "gifticon_no":           
                    m_index = Tools.GetStringVal(node);
                    break;
                case "gifticon_seq_no":
                    m_sortSeq = Tools.GetIntVal(node, 0);
                    break;
                case "gifticon_price":
                    m_price = Tools.GetIntVal(node, 0);
                    break;
                case "gifticon_memo":
                    m_desc = Tools.GetStringVal(node);
                    break;
                case "image_url":             
                    m_imgURL = Tools.GetStringVal(node);
                    break;
                case "crc_value":             
                    m_imgCrc = Tools.GetIntVal(node, 0);
                    break;
                case "result_message":
                    m_successMsg = Tools.GetStringVal(node);
                    Debug.Log(m_successMsg);
                    break;
            }
        }
    }
}

public class CandyGoodsListSort : IComparer<CandyGoods>
{
    public CandyGoodsListSort()
    { }

    /// <summary>
    /// Sorts ascending by m_sortSeq: 3 against 5 gives -2, so the item with 3 comes first.
    /// List.Sort is not stable, so goods with equal values may come out in any order.
    /// </summary>
    public int Compare(CandyGoods a, CandyGoods b) 
    {
        return a.m_sortSeq - b.m_sortSeq;
    }
}
