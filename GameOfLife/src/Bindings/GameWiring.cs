/*
 * Wraps the game's callbacks as F# function objects. Some fill grids through
 * Array2DModule.Initialize. Some turn the control's MouseLeftButtonUp and the application's
 * Startup events into F# events. The rest are the steps of one async workflow. That workflow runs
 * MouseClickWaiter, which awaits one left-button release, then SwitchToPoolStep, which moves to
 * the thread pool, then GameLoop, which repeats UpdateLoopStep with no exit. Each UpdateLoopStep
 * stores the next grid, posts RenderAndSignal to the bitmap's dispatcher and waits on a shared
 * AutoResetEvent, so the pool thread computes no further generation until the UI thread has drawn
 * the current one.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using GameOfLife;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Core.CompilerServices;
using Microsoft.FSharp.Control;
namespace Bindings
{
    internal static partial class GameWiring
    {
        /// <summary>
        /// Seeds a grid at random: Next(2) returns 0 or 1, so each cell is live with probability
        /// one half, whatever its coordinates.
        /// </summary>
        internal class RandomCellInit : OptimizedClosures.FSharpFunc<int, int, bool>
        {
            /// <summary>
            /// One generator held by this object, so every cell Initialize asks for draws from the
            /// same sequence.
            /// </summary>
            public Random rand;

            internal RandomCellInit(Random rand)
            {
                this.rand = rand;
            }

            public override bool Invoke(int x, int y)
            {
                return rand.Next(2) == 0;
            }
        }

        /// <summary>
        /// Add half of the mouse-up event: subscribes the delegate to the control's
        /// MouseLeftButtonUp and returns null, the unit value.
        /// </summary>
        [Serializable()]
        internal class MouseUpAdder : FSharpFunc<MouseButtonEventHandler, Unit>
        {
            public GameControl eventTarget;

            internal MouseUpAdder(GameControl eventTarget)
            {
                this.eventTarget = eventTarget;
            }

            public override Unit Invoke(MouseButtonEventHandler eventDelegate)
            {
                eventTarget.MouseLeftButtonUp += eventDelegate;
                return null;
            }
        }

        /// <summary>
        /// Remove half, detaching the same delegate that MouseUpAdder attached, so the event built
        /// from both can drop its handler.
        /// </summary>
        [Serializable()]
        internal class MouseUpRemover : FSharpFunc<MouseButtonEventHandler, Unit>
        {
            public GameControl eventTarget;

            internal MouseUpRemover(GameControl eventTarget)
            {
                this.eventTarget = eventTarget;
            }

            public override Unit Invoke(MouseButtonEventHandler eventDelegate)
            {
                eventTarget.MouseLeftButtonUp -= eventDelegate;
                return null;
            }
        }

        /// <summary>
        /// Adapts a curried F# callback, taking sender then args, to the two-argument
        /// MouseButtonEventHandler signature.
        /// </summary>
        [Serializable()]
        internal sealed class MouseButtonHandler
        {
            public FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>> callback;

            public MouseButtonHandler(FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>> callback)
            {
                this.callback = callback;
            }

            internal void Invoke(object sender, MouseButtonEventArgs e)
            {
                // InvokeFast applies both arguments in one call instead of first building a
                // partial function.
                FSharpFunc<object, MouseButtonEventArgs>.InvokeFast<Unit>(callback, sender, e);
            }
        }

        /// <summary>
        /// Handler factory for CreateEvent: wraps each F# callback in a MouseButtonHandler and
        /// returns a delegate bound to it, which the adder and remover then receive.
        /// </summary>
        [Serializable()]
        internal class MouseButtonHandlerFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>>, MouseButtonEventHandler>
        {
            internal MouseButtonHandlerFactory()
            {
            }

            public override MouseButtonEventHandler Invoke(FSharpFunc<object, FSharpFunc<MouseButtonEventArgs, Unit>> callback)
            {
                return new MouseButtonEventHandler(new MouseButtonHandler(callback).Invoke);
            }
        }

        /// <summary>
        /// Guard for the game loop's While; it returns true on every check, so the loop has no exit
        /// of its own.
        /// </summary>
        [Serializable()]
        internal class AlwaysTrueCondition : FSharpFunc<Unit, bool>
        {
            internal AlwaysTrueCondition()
            {
            }

            public override bool Invoke(Unit unitVar)
            {
                return true;
            }
        }

        internal sealed partial class RenderAndSignal
        {
            public GameControl @this;
            public AutoResetEvent handle;

            internal RenderAndSignal(GameControl @this, AutoResetEvent handle)
            {
                this.@this = @this;
                this.handle = handle;
            }

            /// <summary>
            /// Runs on the UI thread through BeginInvoke. It draws the grid into the bitmap and
            /// invalidates it so the new pixels show. Only then does it set the handle, releasing
            /// the waiting loop step.
            /// </summary>
            internal void Invoke()
            {
                @this.render();
                @this.bitmap.Invalidate();
                handle.Set();
            }
        }

        /// <summary>
        /// Continuation after the wait: clears the event so the next generation's wait starts
        /// unsignalled, then returns an empty async that completes at once.
        /// </summary>
        internal class ResetHandleStep : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public AutoResetEvent handle;

            internal ResetHandleStep(AutoResetEvent handle)
            {
                this.handle = handle;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                handle.Reset();
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
            }
        }

        internal partial class UpdateLoopStep : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public GameControl @this;
            public AutoResetEvent handle;

            internal UpdateLoopStep(GameControl @this, AutoResetEvent handle)
            {
                this.@this = @this;
                this.handle = handle;
            }

            /// <summary>
            /// Stores the new grid before posting the render, so RenderAndSignal draws this
            /// generation. The wait on the handle blocks this loop until the UI thread has drawn
            /// it.
            /// </summary>
            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                @this.game.contents = @this.update<Unit>(null);
                @this.bitmap.Dispatcher.BeginInvoke(new Action(new RenderAndSignal(@this, handle).Invoke));
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind<Unit, Unit>(FSharpAsync.Ignore<bool>(FSharpAsync.AwaitWaitHandle(handle, null)), new ResetHandleStep(handle));
            }
        }

        internal partial class GameLoop : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public GameControl @this;
            public AutoResetEvent handle;

            internal GameLoop(GameControl @this, AutoResetEvent handle)
            {
                this.@this = @this;
                this.handle = handle;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                FSharpAsyncBuilder builder = ExtraTopLevelOperators.DefaultAsyncBuilder;
                // Delay wraps the step so its body runs again on each pass of the While, not just
                // once.
                return builder.While(new AlwaysTrueCondition(), builder.Delay<Unit>(new UpdateLoopStep(@this, handle)));
            }
        }

        internal partial class SwitchToPoolStep : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public GameControl @this;
            public AutoResetEvent handle;

            internal SwitchToPoolStep(GameControl @this, AutoResetEvent handle)
            {
                this.@this = @this;
                this.handle = handle;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                // Leaves the UI thread before the loop so computing generations does not block the
                // interface; only drawing goes back through the dispatcher.
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind<Unit, Unit>(FSharpAsync.SwitchToThreadPool(), new GameLoop(@this, handle));
            }
        }

        internal partial class MouseClickWaiter : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public GameControl @this;
            public FSharpRef<GameControl> control;
            public AutoResetEvent handle;

            internal MouseClickWaiter(GameControl @this, FSharpRef<GameControl> control, AutoResetEvent handle)
            {
                this.@this = @this;
                this.control = control;
                this.handle = handle;
            }

            /// <summary>
            /// Reads the control from the shared reference when the workflow runs, builds an F#
            /// event over its MouseLeftButtonUp and awaits one firing. The event args are
            /// discarded, and the game loop starts only after that first release.
            /// </summary>
            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                FSharpAsyncBuilder builder = ExtraTopLevelOperators.DefaultAsyncBuilder;
                GameControl target = control.contents;
                IEvent<MouseButtonEventHandler, MouseButtonEventArgs> mouseUp = RuntimeHelpers.CreateEvent<MouseButtonEventHandler, MouseButtonEventArgs>(new MouseUpAdder(target), new MouseUpRemover(target), new MouseButtonHandlerFactory());
                return builder.Bind<Unit, Unit>(FSharpAsync.Ignore<MouseButtonEventArgs>(FSharpAsync.AwaitEvent<MouseButtonEventHandler, MouseButtonEventArgs>(mouseUp, null)), new SwitchToPoolStep(@this, handle));
            }
        }

        /// <summary>
        /// Gives each cell of the new grid the value of Game.rule over the captured old grid. The
        /// old grid is only read, so every cell is computed from the same generation.
        /// </summary>
        internal class RuleCellFunc : OptimizedClosures.FSharpFunc<int, int, bool>
        {
            public bool[,] cells;

            internal RuleCellFunc(bool[,] cells)
            {
                this.cells = cells;
            }

            public override bool Invoke(int x, int y)
            {
                return Game.rule(cells, x, y);
            }
        }

        /// <summary>
        /// Add half of the application's Startup event, built like MouseUpAdder.
        /// </summary>
        [Serializable()]
        internal class StartupAdder : FSharpFunc<StartupEventHandler, Unit>
        {
            public App eventTarget;

            internal StartupAdder(App eventTarget)
            {
                this.eventTarget = eventTarget;
            }

            public override Unit Invoke(StartupEventHandler eventDelegate)
            {
                eventTarget.Startup += eventDelegate;
                return null;
            }
        }

        [Serializable()]
        internal class StartupRemover : FSharpFunc<StartupEventHandler, Unit>
        {
            public App eventTarget;

            internal StartupRemover(App eventTarget)
            {
                this.eventTarget = eventTarget;
            }

            public override Unit Invoke(StartupEventHandler eventDelegate)
            {
                eventTarget.Startup -= eventDelegate;
                return null;
            }
        }

        [Serializable()]
        internal sealed class StartupHandler
        {
            public FSharpFunc<object, FSharpFunc<StartupEventArgs, Unit>> callback;

            public StartupHandler(FSharpFunc<object, FSharpFunc<StartupEventArgs, Unit>> callback)
            {
                this.callback = callback;
            }

            internal void Invoke(object sender, StartupEventArgs e)
            {
                FSharpFunc<object, StartupEventArgs>.InvokeFast<Unit>(callback, sender, e);
            }
        }

        /// <summary>
        /// Wraps each F# callback in a StartupHandler and returns a StartupEventHandler bound to
        /// it, matching MouseButtonHandlerFactory.
        /// </summary>
        [Serializable()]
        internal class StartupHandlerFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<StartupEventArgs, Unit>>, StartupEventHandler>
        {
            internal StartupHandlerFactory()
            {
            }

            public override StartupEventHandler Invoke(FSharpFunc<object, FSharpFunc<StartupEventArgs, Unit>> callback)
            {
                return new StartupEventHandler(new StartupHandler(callback).Invoke);
            }
        }

        [Serializable()]
        internal class RootVisualSetter : FSharpFunc<StartupEventArgs, Unit>
        {
            public FSharpRef<App> app;

            internal RootVisualSetter(FSharpRef<App> app)
            {
                this.app = app;
            }

            /// <summary>
            /// Sets the application's root visual to a new GameControl whose grid and bitmap are
            /// 256 cells a side.
            /// </summary>
            public override Unit Invoke(StartupEventArgs e)
            {
                app.contents.RootVisual = new GameControl(256);
                return null;
            }
        }
    }
}
