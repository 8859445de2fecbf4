/*
 * PureMVC facade singleton for the game. The static constructor creates the single instance before
 * Instance is first read. Launch registers the player data proxy, and BindMediator creates and
 * registers mediators from a class name at run time.
 */
using System;
using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;

public class MiningUncleFacade : Facade
{
    public static MiningUncleFacade Instance
    {
        get
        {
            return m_instance as MiningUncleFacade; //从Facade中获得实例
        }
    }

    static MiningUncleFacade()
    {
        m_instance = new MiningUncleFacade();       //static构造函数初始化facade
    }

    /// <summary>
    /// 启动游戏
    /// </summary>
    public void Launch()
    {
        RegisterProxy(new GamePlayerDataProxy());
    }

    /// <summary>
    /// 初始化控制器
    /// </summary>
    protected override void InitializeController()
    {
        base.InitializeController();
    }

    /// <summary>
    /// 初始化门面
    /// </summary>
    protected override void InitializeFacade()
    {
        base.InitializeFacade();
    }

    /// <summary>
    /// 绑定我们的Mediator
    /// </summary>
    public void BindMediator(MediationBinder binder)
    {
        // An unknown class name gives null and is skipped without an error.
        System.Type type = System.Type.GetType(binder.ClassName);
        if (type != null)
        {
            // The mediator type needs a constructor that takes the class name and then the view
            // component.
            IMediator mediator = (IMediator)System.Activator.CreateInstance(type, binder.ClassName, binder.ViewComponment);
            this.RegisterMediator(mediator);
        }
    }

    /// <summary>
    /// 注销Mediator
    /// </summary>
    public void UnBindMediator(string mediatorName)
    {
        this.RemoveMediator(mediatorName);
    }

}
