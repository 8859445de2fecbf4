using System;
using System.Collections.Generic;
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
    /// <summary>
    /// A base <c>ICommand</c> implementation that executes other <c>ICommand</c>s.
    /// </summary>
    /// <remarks>
    /// A <c>MacroCommand</c> maintains an list of 
    /// <c>ICommand</c> Types called <i>SubCommands</i>.
    /// 
    /// When invoked, the <c>MacroCommand</c>
    /// instantiates and calls the <c>execute</c> method of each <c>ICommand</c>
    /// subcommand in the order that they were added.
    /// 
    /// You should not need to define an <c>execute</c> method in your <c>MacroCommand</c> subclasses, 
    /// although you may override the method if necessary.
    /// 
    /// To add Subcommands, override the <c>InitializeMacroCommand</c>
    /// method in you subclass, and call <c>AddSubCommand</c> once for each
    /// Subcommand you wish to add, in the desired order of execution.
    /// 
    /// <P>
    /// Your subclass should not need to define the <c>subCommands</c> instance 
    /// variable or the <c>execute</c> method.</P>	
    /// 
    /// The following example shows how to extend 
    /// <c>MacroCommand</c> and add two subcommnds:
    /// 
    /// <code>
    /// public class MyMacroCommand : MacroCommand 
    /// {
    ///		override protected void InitializeMacroCommand() 
    ///		{
    ///			AddSubCommand( typeof(MyFirstSubCommand) );
    ///			AddSubCommand( typeof(MySecondSubCommand) );
    ///		}
    /// }
    /// </code>
    /// </remarks>
    public class MacroCommand : Notifier, ICommand
    {
        /// <summary>
        /// An array of the subCommand Types 
        ///to be executed in FIFO order.
        /// </summary>
        IList<Type> m_subCommands;

        #region constructor
        /// <summary>
        ///  Constructor.
        /// </summary>
        public MacroCommand()
        {
            // The list must exist before InitializeMacroCommand runs, because subclass overrides
            // call AddSubCommand on it. This virtual call runs before the subclass constructor
            // body.
            m_subCommands = new List<Type>();
            InitializeMacroCommand();
        }
        #endregion

        #region ICommand implementation
        /// <summary>
        /// Execute the ordered list of <c>ICommand</c>
        /// subclasses passed into the constructor.
        /// </summary>
        /// <remarks>
        /// The <c>execute</c> method
        /// should rarely (if ever) need to be overridden in subclasses.
        /// 
        /// <P>
        /// Called automatically by the framework when the <c>MacroCommand</c>
        /// is asynchronously executed after having been registered with the <c>Controller</c>
        /// .</P>
        /// 
        /// </remarks>
        /// <param name="notification">The <c>MacroCommand</c> being executed.</param> 
        public virtual void Execute(INotification notification)
        {
            // Execute drains the queue, so a second call on the same instance runs nothing. If a
            // subcommand throws, it stays at the front and the rest do not run.
            while (m_subCommands.Count > 0)
            {
                Type commandType = m_subCommands[0];
                // A fresh instance is made each time, so every subcommand type needs a public
                // parameterless constructor.
                Object commandInstance = Activator.CreateInstance(commandType);
                var command = commandInstance as ICommand;
                // Types that do not implement ICommand are still instantiated but never executed.
                if (command != null)
                {
                    command.Execute(notification);
                }
                m_subCommands.RemoveAt(0);
            }
        }
        #endregion


        #region protected methods
        /// <summary>
        /// Initialize the <c>MacroCommand</c>.
        /// </summary>
        /// <remarks>
        /// In your subclass, override this method to
        /// initialize the <c>MacroCommand</c>'s subCommand
        /// list with <c>ICommand</c> class references
        /// like this:
        /// 
        /// <code>
        /// // Initialize MyMacroCommand
        /// override protected void InitializeMacroCommand() 
        /// {
        ///		AddSubCommand(typeof(com.me.myapp.controller.FirstCommand));
        ///		AddSubCommand(typeof(com.me.myapp.controller.SecondCommand));
        ///		AddSubCommand(typeof(com.me.myapp.controller.ThirdCommand));
        /// }
        /// </code>
        /// 
        /// Note that subCommand's may be any time, you are not
        /// restricted to adding <c>ICommand</c>s, despite the
        /// method name
        /// </remarks>
        protected virtual void InitializeMacroCommand()
        {
        }

        /// <summary>
        /// Add a Type reference to the end of
        /// the <c>MacroCommand</c>s <i>subCommands</i>
        /// list.
        /// </summary>
        /// <remarks>
        /// Sub-commands are stored in FIFO queue.
        /// In the default implementation, you are
        /// restricted to adding <c>ICommand</c> Types,
        /// although subclasses that override
        /// <c>execute</c> may handle subCommands
        /// of any type.
        /// </remarks>
        /// <param name="commandType">Type reference of the <c>ICommand</c> to add</param>
        protected void AddSubCommand(Type commandType)
        {
            // Duplicates are allowed: adding a type twice runs it twice. A null type makes Execute
            // throw when it reaches it.
            m_subCommands.Add(commandType);

        }
        #endregion
    }
}
