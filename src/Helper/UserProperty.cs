/*
 * Sends user attributes to Firebase as user properties through AnalyticsHelper; callers can only
 * write the properties, and only this class can read Id. Setting Id also sets the Firebase user ID
 * and the AppsFlyer customer ID. Chip and NumOfFriends are dropped until Id is set to something
 * other than -1.
 */
using UnityEngine;

namespace Com.Obdalio.Helper
{
    public class UserProperty
    {
        /// <summary>
        /// -1 means no user yet, and the guarded setters compare against it.
        /// </summary>
        private int _id = -1;

        public UserProperty()
        {
        }

        public int Id
        {
            private get { return _id; }
            set
            {
                _id = value;
                AnalyticsHelper.Instance.FirebaseSetUserId(_id.ToString());
                AppsFlyer.setCustomerUserID(_id.ToString());
            }
        }

        public int OnlineTime
        {
            set { AnalyticsHelper.Instance.FirebaseSetUserProperty("online_time", value.ToString()); }
        }

        public int Chip
        {
            set
            {
                // A chip count set before the user ID is lost, not queued.
                if (Id != -1)
                {
                    AnalyticsHelper.Instance.FirebaseSetUserProperty("chip", value.ToString());
                }
            }
        }

        public int ClientVersion
        {
            set { AnalyticsHelper.Instance.FirebaseSetUserProperty("client_version", value.ToString()); }
        }

        public int PurchasePerGame
        {
            set { AnalyticsHelper.Instance.FirebaseSetUserProperty("purchase_per_game", value.ToString()); }
        }

        public int TotalPurchase
        {
            set { AnalyticsHelper.Instance.FirebaseSetUserProperty("total_purchase", value.ToString()); }
        }

        public int NumOfFriends
        {
            set
            {
                if (Id != -1)
                {
                    AnalyticsHelper.Instance.FirebaseSetUserProperty("num_of_friend", value.ToString());
                }
            }
        }
    }
}
