/*
 * Static helpers shared across the game cover network reachability, UI hit tests, time formatting,
 * aspect-ratio checks, a session ID, scroll-view centring, a weapon-limit table and IP lookup.
 * CenterOnItem uses GetWidgetWorldPoint and GetWorldPointInWidget to move between a
 * RectTransform's centre, world space and the scroll rect's local space. GetOutIp tries
 * GetPublicIpInfo first and falls back to HttpGetPageHtml followed by GetExternalIpAddress.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GameGlobal {
    public const string gameVer = "0.0.1";

    public static bool IsLoadGlobal = false;
    public static int ActivePageNum = 0;

    public static string GetSpaceForLanguage() {
        return " ";
    }

    public static bool IsNetwork() {
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Any carrier data connection is reported as "4g"; the final "none" covers reachability values
    /// not matched above.
    /// </summary>
    public static string GetNetworkType() {
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            return "none";
        }
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) {
            return "wifi";
        }
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) {
            return "4g";
        }

        return "none";
    }

    /// <summary>
    /// Needs an active EventSystem, since IsPointerOverGameObject dereferences EventSystem.current.
    /// </summary>
    public static bool IsTouchUI() {
        if (IsPointerOverGameObject(Input.mousePosition)) {
            return true;
        }

        return false;
    }

    public static bool IsPointerOverGameObject(Vector2 screenPosition) {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(screenPosition.x, screenPosition.y);

        List<RaycastResult> results = new List<RaycastResult>();
        // RaycastAll queries every raycaster in the event system, and any single result counts as
        // a hit.
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);

        return results.Count > 0;
    }

    /// <summary>
    /// Splits a second count into hours, minutes and seconds and zero-pads each to two digits; for
    /// example 3725 gives 1 hour, 125/60 = 2 minutes and 5 seconds, so "01:02:05". Hours of 100 or
    /// more print all their digits.
    /// </summary>
    public static string GetTimeString(long time) {
        int hour = (int)(time / (60 * 60));
        int min = (int)(time % (60 * 60) / 60);
        int sec = (int)(time % (60 * 60) % 60);

        return (hour < 10 ? "0" + hour.ToString() : hour.ToString()) + ":" + (min < 10 ? "0" + min.ToString() : min.ToString()) + ":" + (sec < 10 ? "0" + sec.ToString() : sec.ToString());
    }

    public static string GetTimeString_(long time) {
        int hour = (int)(time / (60 * 60));
        int min = (int)(time % (60 * 60) / 60);
        int sec = (int)(time % (60 * 60) % 60);
        // In the last three seconds only the bare second count is returned, wrapped in a rich-text
        // colour tag, with zero getting a different tag from 1 to 3; otherwise the output matches
        // GetTimeString.
        if (hour == 0 && min == 0 && sec <= 3)
        {
            if (sec == 0)
                return "<color=#00ffffff>" + sec.ToString() + "</color>";
            else
                return "<color=#ff0000ff>" + sec.ToString() + "</color>";
        }

        return (hour < 10 ? "0" + hour.ToString() : hour.ToString()) + ":" + (min < 10 ? "0" + min.ToString() : min.ToString()) + ":" + (sec < 10 ? "0" + sec.ToString() : sec.ToString());
    }

    public static bool IsiPhoneX() {
        // Integer division truncates the ratio, so 2436/1125 gives 2 (true) while 1920/1080 gives
        // 1 (false); the height must be at least twice the width.
        if (Screen.height / Screen.width >= 2) {
            return true;
        }
        return false;
    }

    public static bool IsPad() {
        Debug.Log("Screen.width:" + Screen.width + ",Screen.height:" + Screen.height);
        // Width over height above 0.7 counts as a pad, e.g. 1536x2048 gives 0.75 (true) and
        // 1080x1920 gives 0.5625 (false); in landscape the ratio exceeds 1, so this returns true
        // there too.
        if ((float)Screen.width / (float)Screen.height > 0.7f) {
            return true;
        }

        return false;
    }

    public static string GetLanguageSuffix(SystemLanguage language) {
        return "";
    }

    public static void ToAppstore() {
    }

    public static void ToAppstoreEx() {
    }

    public static string GetUniqueID() {
        // Joins language, platform, whole seconds since startTime in hex, Time.time in
        // microseconds in hex, and a random number below 1000000000 in hex, separated by hyphens;
        // Convert.ToInt32 rounds the seconds to the nearest whole number.
        System.Random random = new System.Random();
        DateTime startTime = new DateTime(1970, 1, 1, 8, 0, 0, DateTimeKind.Utc);
        var timeStamp = (System.DateTime.UtcNow - startTime).TotalSeconds;
        return Application.systemLanguage.ToString() + "-" + Application.platform.ToString() + "-" + string.Format("{0:X}", Convert.ToInt32(timeStamp)) + "-" + string.Format("{0:X}", Convert.ToInt64(Time.time * 1000000)) + "-" + string.Format("{0:X}", random.Next(1000000000));
    }

    public static Vector3 GetWidgetWorldPoint(RectTransform target) {
        //pivot position + item position
        var pivotOffset = new Vector3(
            (0.5f - target.pivot.x) * target.rect.size.x,
            (0.5f - target.pivot.y) * target.rect.size.y,
        0f);
        // The offset moves from the pivot to the rect's centre, e.g. pivot (0, 1) with size (100,
        // 40) gives (50, -20). The sum is in the parent's local space, so target must have a
        // parent.
        var localPosition = target.localPosition + pivotOffset;
        return target.parent.TransformPoint(localPosition);
    }

    public static Vector3 GetWorldPointInWidget(RectTransform target, Vector3 worldPoint) {
        return target.InverseTransformPoint(worldPoint);
    }

    /// <summary>
    /// In the scroll rect's local space, the vector from the target's centre to the viewport's
    /// centre is divided by how far the content can scroll, which gives a normalized shift.
    /// </summary>
    public static void CenterOnItem(ScrollRect scrollRect, RectTransform viewPointTransform, RectTransform contentTransform, RectTransform target) {
        //start position
        Vector3 startLocalPos = GetWorldPointInWidget(scrollRect.GetComponent<RectTransform>(), GetWidgetWorldPoint(target));

        //end position
        Vector3 endLocalPos = GetWorldPointInWidget(scrollRect.GetComponent<RectTransform>(), GetWidgetWorldPoint(viewPointTransform)) - startLocalPos;
        endLocalPos.z = 0;

        // For example, content 1000 wide and a viewport 400 wide give 600 of travel; a target 150
        // right of centre yields -150/600 = -0.25, so from 0.5 the new x is 0.5 - (-0.25) = 0.75.
        var endValue = new Vector2(endLocalPos.x / (contentTransform.rect.width - viewPointTransform.rect.width),
        endLocalPos.y / (contentTransform.rect.height - viewPointTransform.rect.height));

        //從 0 -> 1 因為normalizedPosition是反過來的所以要用原本的值去扣回去
        endValue = scrollRect.normalizedPosition - endValue;

        endValue.x = Mathf.Clamp01(endValue.x);
        endValue.y = Mathf.Clamp01(endValue.y);
        // DOTween animates normalizedPosition from its current value to the clamped endValue over
        // one second through the getter and setter lambdas.
        DOTween.To(() => scrollRect.normalizedPosition, x => scrollRect.normalizedPosition = x, endValue, 1.0f);
    }

    /// <summary>
    /// Boundaries differ: 3000 and 6000 are inclusive, 10000 and 13000 exclusive, so 6000 gives 7
    /// but 10000 gives 12; any value up to 3000, negatives included, gives 3.
    /// </summary>
    public static int GetWeaponLimit(int zl) {
        if (zl <= 3000) {
            return 3;
        } else if (zl <= 6000) {
            return 7;
        } else if (zl < 10000) {
            return 10;
        } else if (zl < 13000) {
            return 12;
        } else {
            return 14;
        }
    }

    public static void SendEMail(string msg) {
    }

    //可以获取IPv4地址和IPv6地址  
    public static string GetIPAddress(ADDRESSFAM Addfam) {
        // Returns null when IPv6 is requested but the OS lacks it; otherwise an empty string means
        // no address of that family was found.
        if (Addfam == ADDRESSFAM.IPv6 && !Socket.OSSupportsIPv6) {
            return null;
        }

        string output = "";

        foreach (System.Net.NetworkInformation.NetworkInterface item in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces()) {
            System.Net.NetworkInformation.IPInterfaceProperties adapterProperties = item.GetIPProperties();

            foreach (System.Net.NetworkInformation.UnicastIPAddressInformation ip in adapterProperties.UnicastAddresses) {
                if (Addfam == ADDRESSFAM.IPv4) {
                    //IPv4  
                    if (ip.Address.AddressFamily == AddressFamily.InterNetwork) {
                        // Later matches overwrite earlier ones, so the result is the last address
                        // of the family across all interfaces in enumeration order.
                        output = ip.Address.ToString();
                    }
                } else if (Addfam == ADDRESSFAM.IPv6) {
                    //IPv6  
                    if (ip.Address.AddressFamily == AddressFamily.InterNetworkV6) {
                        output = ip.Address.ToString();
                    }
                }
            }
        }

        return output;
    }

    public static string GetExternalIpAddress(string pageHtml) {
        // Matches a dotted quad whose octets each lie from 0 to 255; only the first match in the
        // page is returned, or an empty string.
        string regexIpv4 = @"(?:(?:(25[0-5])|(2[0-4]\d)|((1\d{2})|([1-9]?\d)))\.){3}(?:(25[0-5])|(2[0-4]\d)|((1\d{2})|([1-9]?\d)))";
        string returnValue = "";

        //Parse html Page  
        Match matchIpv4 = Regex.Match(pageHtml, regexIpv4);
        if (matchIpv4.Success) {
            returnValue = matchIpv4.Value; //IP Address  
        }

        return returnValue;
    }

    public static string HttpGetPageHtml(string url, string encoding) {
        string responseContent = string.Empty;

        //PC端浏览器伪装请求头  
        const string userAgent = @"Mozilla/5.0 (Windows NT 10.0; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/68.0.3440.84 Safari/537.36";

        // Any failure, including an unknown encoding name or a network error, is logged and
        // becomes an empty result.
        try {
            using (WebClient myWebClient = new WebClient()) {
                System.Text.Encoding encodingType = Encoding.GetEncoding(encoding);
                myWebClient.Headers.Add("User-Agent", userAgent);
                //Validation  
                myWebClient.Credentials = CredentialCache.DefaultCredentials;
                byte[] responseData = myWebClient.DownloadData(url);

                responseContent = encodingType.GetString(responseData);
            }
        } catch (Exception ex) {
            responseContent = "";
            Debug.Log(ex.Message);
        }

        return responseContent;
    }

    /// <summary>
    /// Not wrapped in a try, so download failures reach the caller as exceptions; every newline
    /// character in the response is removed.
    /// </summary>
    public static string GetPublicIpInfo() {
        const string baseUri = "http://icanhazip.com/";

        using WebClient myWebClient = new WebClient();

        //Validation  
        myWebClient.Credentials = CredentialCache.DefaultCredentials;
        byte[] pageData = myWebClient.DownloadData(baseUri);

        return Encoding.UTF8.GetString(pageData).Replace("\n", "");
    }

    public static string GetOutIp() {
        string outIp = GetPublicIpInfo();

        // The fallback runs only when the first lookup returns an empty string, not when it
        // throws.
        if (string.IsNullOrEmpty(outIp)) {
            outIp = GetExternalIpAddress(HttpGetPageHtml(@"http://www.net.cn/static/customercare/yourip.asp", "gbk"));
        }

        return outIp;
    }
}
