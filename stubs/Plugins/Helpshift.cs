// Stand-in for the Helpshift support SDK: no help desk here; each call logs what it was asked.
using System.Collections.Generic;
using UnityEngine;

namespace Helpshift
{
    public class HelpshiftSdk
    {
        static HelpshiftSdk instance;

        public static HelpshiftSdk getInstance() { return instance ?? (instance = new HelpshiftSdk()); }

        public void install(string apiKey, string domainName, string appId, Dictionary<string, object> config)
        {
            Debug.Log("Helpshift install: " + appId + "@" + domainName);
        }

        /// <summary>
        /// This stub opens no FAQ screen and only logs how many settings it was given.
        /// </summary>
        public void showFAQs(Dictionary<string, object> config) { Debug.Log("Helpshift showFAQs (" + config.Count + " settings)"); }

        public void login(HelpshiftUser user) { Debug.Log("Helpshift login: " + user.identifier); }

        public void logout() { Debug.Log("Helpshift logout"); }
    }

    public class HelpshiftUser
    {
        public readonly string identifier, email, name;

        HelpshiftUser(Builder b) { identifier = b.identifier; email = b.email; name = b.name; }

        public class Builder
        {
            internal string identifier, email, name;

            public Builder(string identifier, string email) { this.identifier = identifier; this.email = email; }
            public Builder setName(string name) { this.name = name; return this; }
            public HelpshiftUser build() { return new HelpshiftUser(this); }
        }
    }
}
