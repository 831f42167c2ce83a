// Stand-in for the platform SDK (ByteDance.Union): SDK init, which answers with ids it makes up
// once per process; the event log, which writes what it is sent to the log; the sensitive-word check, which
// answers from a small word list of its own. Answers come on the player loop, on unscaled time.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ByteDance.Union
{
    public class LGInitSuccessInfo
    {
        public string DeviceID;
        public string InstallID;
        public string SsID;
        public string UserUniqueID;
    }

    /// <summary>The real-name reward answer; the game only names the type.</summary>
    public class LGRealNameRewardInfo
    {
    }

    public static class LGSDKCore
    {
        static LGInitSuccessInfo ids;

        public static readonly LGAppLogService AppLogService = new LGAppLogService();

        /// <summary>Answers success on the next frame with this process's ids (made once, then kept).</summary>
        public static void Init(Action<LGInitSuccessInfo> onSuccess, Action<int, string> onFail)
        {
            if (ids == null)
                ids = new LGInitSuccessInfo
                {
                    DeviceID = Guid.NewGuid().ToString("N"),
                    InstallID = Guid.NewGuid().ToString("N"),
                    SsID = Guid.NewGuid().ToString("N"),
                    UserUniqueID = Guid.NewGuid().ToString("N")
                };
            LGInitSuccessInfo answer = ids;
            SdkClock.After(0f, () => onSuccess?.Invoke(answer));
        }
    }

    public class LGAppLogService
    {
        public void OnEventV3(string eventName, string paramsJson)
        {
            Debug.Log("[SDK event] " + eventName + " " + paramsJson);
        }

        public void SetUserLevel(string level)
        {
            Debug.Log("[SDK user level] " + level);
        }
    }

    public enum SensitiveWordsEnum
    {
        SensitiveOff,
        SensitiveWord
    }

    public static class LGSDKDevKit
    {
        public static readonly DevKitBase DevKitBaseService = new DevKitBase();

        public class DevKitBase
        {
            /// <summary>The words the check knows (matched anywhere in the text, ignoring case).</summary>
            public static readonly List<string> Words = new List<string> { "傻瓜", "笨蛋", "混蛋", "admin", "管理员", "客服" };

            /// <summary>Answers on the next frame: SensitiveWord when the text holds a listed word.</summary>
            public void VerifySensitiveWords(string text, Action<SensitiveWordsEnum> callback)
            {
                bool found = Words.Any(w => (text ?? "").IndexOf(w, StringComparison.OrdinalIgnoreCase) >= 0);
                SdkClock.After(0f, () => callback?.Invoke(found ? SensitiveWordsEnum.SensitiveWord : SensitiveWordsEnum.SensitiveOff));
            }
        }
    }

    /// <summary>Runs SDK answers after a span of unscaled simulated time, on the player loop.</summary>
    internal static class SdkClock
    {
        public static void After(float seconds, Action action)
        {
            float left = seconds;
            Action<float, float> tick = null;
            tick = (dt, unscaledDt) =>
            {
                left -= unscaledDt;
                if (left > 1e-5f)
                    return;
                EngineLoop.Frame -= tick;
                Run(action);
            };
            EngineLoop.Frame += tick;
        }

        /// <summary>Runs one game callback; what it throws is reported, as the platform would log it.</summary>
        public static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                EngineLoop.Report(e);
            }
        }
    }
}
