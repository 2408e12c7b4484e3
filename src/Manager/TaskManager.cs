/*
 * Keeps a Tasks hashtable that Init creates empty, and takes part in manager start-up through
 * IManager.
 */
using UnityEngine;
using System.Collections;
using _GameLogicDll;
using LitJson;

public class TaskManager : UnitySingleton<TaskManager>, IManager
{
    Hashtable Tasks;


#region IManager 成员
    public TaskManager()
    { 
    
    }

    

    /// <summary>
    /// 系统加载的初始化 完成工作
    /// </summary>
    /// <returns></returns>
    public bool Init()
    {
        Tasks = new Hashtable();

        return true;
    }
#endregion

    public void Accept(int taskId)
    {
    }

    public void Complete(int taskId)
    {
    }
}
