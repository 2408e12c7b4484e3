/*
 * Holds one progress counter of a quest, read by SetData in fixed order: name, description,
 * current value, final value.
 */
using UnityEngine;
using System.Collections;

//任务变量（如杀怪数），随任务数据一起发来
public class QuestVariable
{
    public string m_strVarName;
    //描述（字符串表索引）
    public string m_strVarDesc;
    public int m_nCurrentValue;
    public int m_nFinalValue;

    /// <summary>
    /// UIDailyTasks treats a final value of 0, or current equal to final, as met.
    /// </summary>
    public static QuestVariable SetData(BinarySerializer bin)
    {
        QuestVariable pVar = new QuestVariable();
        pVar.m_strVarName = bin.ReadString();
        pVar.m_strVarDesc = bin.ReadString();
        pVar.m_nCurrentValue = bin.ReadInt();
        pVar.m_nFinalValue = bin.ReadInt();
        return pVar;
    }
}
