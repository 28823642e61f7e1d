// Stand-in for Unity Analytics (UnityEngine.Analytics): each event is printed as "Analytics: <event> <params>".
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Analytics
{
    /// <summary>
    /// Only Ok exists here, while Unity's AnalyticsResult also has failure values such as
    /// AnalyticsDisabled.
    /// </summary>
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData = null)
        {
            var data = eventData == null ? "" : " " + string.Join(" ", eventData.Select(p => p.Key + "=" + System.Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
            EngineHost.Log("Analytics: " + customEventName + data);
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
        {
            EngineHost.Log("Analytics: Transaction productId=" + productId + " amount=" + amount.ToString(CultureInfo.InvariantCulture) + " currency=" + currency);
            return AnalyticsResult.Ok;
        }
    }
}
