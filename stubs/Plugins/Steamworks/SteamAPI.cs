// Stand-in for Steamworks.NET's SteamAPI, SteamClient, InteropHelp and callback dispatch (Callback<T>, CallResult<T>):
// a local Steam with one user. Init succeeds, RestartAppIfNecessary answers false; results the other calls queue
// are handed to the registered handlers by RunCallbacks.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Steamworks
{
    public delegate void SteamAPIWarningMessageHook_t(int nSeverity, StringBuilder pchDebugText);

    public static class SteamAPI
    {
        struct Pending
        {
            public object Result;
            public ulong Call;
            public bool IOFailure;
        }

        static readonly List<Pending> pending = new List<Pending>();
        static ulong lastCall;

        internal static bool Running;
        internal static AppId_t AppId;

        // Never asks for a restart through the Steam client (and so never passes a launch check).
        public static bool RestartAppIfNecessary(AppId_t unOwnAppID)
        {
            return false;
        }

        // The app id comes from steam_appid.txt in the working folder, as for a game started outside Steam.
        public static bool Init()
        {
            uint id;
            AppId = File.Exists("steam_appid.txt") && uint.TryParse(File.ReadAllText("steam_appid.txt").Trim(), out id) ? new AppId_t(id) : AppId_t.Invalid;
            Running = true;
            return true;
        }

        public static void Shutdown()
        {
            Running = false;
            pending.Clear();
        }

        // Delivers the results queued before this call; those queued by the handlers wait for the next call.
        public static void RunCallbacks()
        {
            int count = pending.Count;
            for (int i = 0; i < count; i++)
            {
                Pending p = pending[0];
                pending.RemoveAt(0);
                foreach (IHandler handler in CallbackDispatch.Handlers.ToArray())
                {
                    handler.Offer(p.Result, p.Call, p.IOFailure);
                }
            }
        }

        // Queues a broadcast callback (no call handle).
        internal static void Post(object result)
        {
            pending.Add(new Pending { Result = result });
        }

        // Queues the result of an asynchronous call and returns its handle.
        internal static SteamAPICall_t PostCall(object result, bool ioFailure)
        {
            lastCall++;
            pending.Add(new Pending { Result = result, Call = lastCall, IOFailure = ioFailure });
            return new SteamAPICall_t(lastCall);
        }

        internal static void Warn(string text)
        {
            if (SteamClient.WarningHook != null)
            {
                SteamClient.WarningHook(1, new StringBuilder(text));
            }
        }
    }

    public static class SteamClient
    {
        internal static SteamAPIWarningMessageHook_t WarningHook;

        public static void SetWarningMessageHook(SteamAPIWarningMessageHook_t pFunction)
        {
            WarningHook = pFunction;
        }
    }

    public static class InteropHelp
    {
        // The stand-in is managed code and runs on every platform, so there is nothing to refuse.
        public static void TestIfPlatformSupported()
        {
        }
    }

    static class CallbackDispatch
    {
        internal static readonly List<IHandler> Handlers = new List<IHandler>();
    }

    interface IHandler
    {
        void Offer(object result, ulong call, bool ioFailure);
    }

    // Gets every queued result of type T (broadcasts and call results alike).
    public sealed class Callback<T> : IHandler
    {
        public delegate void DispatchDelegate(T param);

        readonly DispatchDelegate func;

        Callback(DispatchDelegate func)
        {
            this.func = func;
        }

        public static Callback<T> Create(DispatchDelegate func)
        {
            Callback<T> c = new Callback<T>(func);
            CallbackDispatch.Handlers.Add(c);
            return c;
        }

        void IHandler.Offer(object result, ulong call, bool ioFailure)
        {
            if (result is T && !ioFailure)
            {
                func((T)result);
            }
        }
    }

    // Gets the result of the one call it was Set to.
    public sealed class CallResult<T> : IHandler
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);

        readonly APIDispatchDelegate func;
        ulong call;

        CallResult(APIDispatchDelegate func)
        {
            this.func = func;
        }

        public static CallResult<T> Create(APIDispatchDelegate func)
        {
            CallResult<T> c = new CallResult<T>(func);
            CallbackDispatch.Handlers.Add(c);
            return c;
        }

        public void Set(SteamAPICall_t hAPICall)
        {
            call = hAPICall.Value;
        }

        void IHandler.Offer(object result, ulong call, bool ioFailure)
        {
            if (call != 0 && call == this.call && result is T)
            {
                this.call = 0;
                func((T)result, ioFailure);
            }
        }
    }
}
