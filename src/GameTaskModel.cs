/*
 * Serializable save record with principal and daily Task lists plus one separate Task.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class GameTaskModel
{
    public List<Task> principalTask = new List<Task>();
    public List<Task> everydayTask = new List<Task>();
    public Task TenEveryTask=new Task();//10关任务
}
