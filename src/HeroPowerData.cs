using System.Collections.Generic;
using UnityEngine;

//英雄能力数据
public class HeroPowerData {

    /// <summary>
    /// Field names are the keys of the power JSON table. Renaming one leaves its value at the
    /// default on load, which is 0 or null.
    /// </summary>
    public List<HeroPower> heroPowerList = new List<HeroPower>();
}
//英雄能力数据,HeroPower_For_JsonData 类
public class HeroPower {

    /// <summary>
    /// //标识符
    /// </summary>
    public string heroId;

    /// <summary>
    /// //英雄等级
    /// </summary>
    public int heroLevel;

    /// <summary>
    /// //英雄生命
    /// </summary>
    public float hpLevel;

    /// <summary>
    /// //英雄攻击力
    /// </summary>
    public float atkLevel;

    /// <summary>
    /// //标识符
    /// </summary>
    public string skillId;

    /// <summary>
    /// //名称
    /// </summary>
    public string skillName;



    /// <summary>
    /// //技能描述
    /// </summary>
    public string heroPowerDes;


    /// <summary>
    /// //持续时间
    /// </summary>
    public float duration;


    /// <summary>
    /// //次数
    /// </summary>
    public float number;


    /// <summary>
    /// //冷却时间
    /// </summary>
    public float coolDown;


    /// <summary>
    /// //伤害
    /// </summary>
    public float damage;

};
