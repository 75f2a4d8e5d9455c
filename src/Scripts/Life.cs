/*
 * Computes life recharge timing from the character's life points and last recharge time, using -1
 * to mean no recharge is pending.
 */
using UnityEngine;

public class Life {

    public Life() {
    }

    //남은 시간 가져오기
    public static int GetRemainTime(CharacterInfo myInfo) {
        int elapseTime = GetElapseTime(myInfo);
        if (elapseTime < 0) {
            return -1;
        }

        // With a recharge time of 300 and 120 seconds elapsed, this returns 180; the result goes
        // negative once the elapsed time passes the recharge time.
        return Config.instance.LIFE_RECHARGE_TIME - elapseTime;
    }

    //경과 시간 가져오기
    public static int GetElapseTime(CharacterInfo myInfo) {
        if (myInfo.m_assetInfo.m_life >= PlayerInfo.MAX_LIFE_POINT) {
            return -1;
        }
        return (int)(System.DateTime.Now - myInfo.m_assetInfo.m_lastRechargeTime).TotalSeconds;
    }
}
