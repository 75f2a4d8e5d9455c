/*
 * Keeps a list of purchase records in memory and persists it to an encrypted local file, one
 * record per line. The constructor sets the file path and loads the file at once. Add and the
 * Remove methods change only the in-memory list, so a caller must call Save afterwards for a
 * change to reach disk; Clear saves on its own. Only the order number and bill code are written,
 * so records read back have an empty signature and JSON.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class BillingInfo {
	public string m_orderNo;
	public string m_billCode;
    public string m_signature;
    public string m_json;
    public bool m_bInProgress;  //구매 진행중

    public BillingInfo() {
    }

	public BillingInfo(string orderNo, string billCode, string signature, string json) {
		m_orderNo = orderNo;
		m_billCode = billCode;
        m_signature = signature;
        m_json = json;
	}
}

public class BillingInfoMgr {
	
	//status file
	public string _FILE_;
	Des		m_encrypt;

	public List<BillingInfo> m_list = new List<BillingInfo>();

	public BillingInfoMgr() {
		m_encrypt = Des.instance;
		// Each new manager points at the same file under the default local path and fills its list
		// from it.
		_FILE_ = Tools.GetDefaultLocalPath() + "/SIBI.lib";
		Load();
	}

    public int GetCount()
    {
        return m_list.Count;   
    }

    public void Clear()
    {
        m_list.Clear();
        Save();
    }

    #region 보너스 구매 파일 읽고 쓰기
    //구매파일 읽기
    public void Load()
    {
        m_list.Clear();
        if (!System.IO.File.Exists(_FILE_))
        {
            return;
        }

        try
        {
            using (System.IO.StreamReader sr = new System.IO.StreamReader(_FILE_))
            {
                string buffer = sr.ReadLine();
                // Reading stops at the end of the file or at the first empty line, so any lines
                // after a blank one are ignored.
                while (buffer != null && buffer.Length > 0)
                {
                    buffer = m_encrypt.Decrypt(buffer);

                    // Each decrypted line is read as order number, tab, bill code. A line with
                    // fewer fields throws, the catch below ends loading, and the records read
                    // before it stay in the list.
                    string[] strValues = buffer.Split('\t');
                    BillingInfo type = new BillingInfo(strValues[0], strValues[1], string.Empty, string.Empty);
                    m_list.Add(type);

                    buffer = sr.ReadLine();
                }
                sr.Close();
            }
        }
        catch (Exception)
        {
        }
    }

    //구매파일 쓰기
    public void Save()
    {
        // The file is overwritten, not appended, so it holds exactly the current list; an empty
        // list leaves an empty file.
        using (System.IO.StreamWriter sw = new System.IO.StreamWriter(_FILE_, false))
        {
            for (int ii = 0; ii < m_list.Count; ii++)
            {
                BillingInfo obj = m_list[ii] as BillingInfo;

                string buffer = obj.m_orderNo + "\t" + obj.m_billCode;
                buffer = m_encrypt.Encrypt(buffer);
                sw.WriteLine(buffer);
            }
            sw.Flush();
            sw.Close();
        }
    }

	//구매 정보 추가한다
	public void Add(string strOrderNo, string billCode, string signature, string json) {
		BillingInfo info = new BillingInfo(strOrderNo, billCode, signature, json);
		m_list.Add(info);
	}

	//구매 정보 삭제한다, 구글 구매 정보
	public void RemoveByBillCode(string billCode) {
		BillingInfo info = FindByBillCode(billCode);
		if (info == null) return;

		m_list.Remove(info);
	}

	//구매 정보 얻어낸다, 구글 구매 정보
	public BillingInfo	FindByBillCode(string billCode) {
		foreach(BillingInfo info in m_list) {
			// Returns the first match, so with duplicate bill codes RemoveByBillCode removes only
			// that first record.
			if (info.m_billCode == billCode) return info;
		}
		return null;
	}
	//구매 정보 삭제한다
	public void RemoveByOrderNo(string orderNo) {
		BillingInfo info = FindByOrderNo(orderNo);
		if (info == null) return;

		m_list.Remove(info);
	}

	//구매 정보 얻어낸다
	public BillingInfo	FindByOrderNo(string orderNo) {
		foreach(BillingInfo info in m_list) {
			if (info.m_orderNo == orderNo) return info;
		}
		return null;
	}

    #endregion 보너스 구매 파일 읽고 쓰기
}
