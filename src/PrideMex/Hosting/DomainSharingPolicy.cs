/*
 * Works out, from the launch arguments and the application description, which key an application's
 * hosting domain is shared under, and whether assembly compatibility must be checked. Cases are
 * tried in a fixed order, and the first match wins: a Blur context id, then a dedicated domain
 * (for a dev app, or when "shared domain" is not "true"), then the global domain, then a widget
 * cookie, and finally a domain specific to the version.
 */
using System;
using PrideMex.Util.Deployment;

namespace PrideMex.Hosting {
	
    class DomainSharingPolicy {

		
        public DomainSharingPolicy(CreateAppArgs args, ApplicationDescription description) {
			
            _enforceAssembliesCompatablity = true;

            if (!String.IsNullOrEmpty(args.BlurContextId)) {
                _key = string.Intern(args.BlurContextId);
                _sharable = true;
                _isVersionSpecific = false;
                _descriptionText = string.Format("Blur Custom Study shared: {0}", args.BlurContextId);
                // Every application with the same context id shares one domain, with no
                // compatibility check between their assemblies.
                _enforceAssembliesCompatablity = false;
                return;
            }

            if (description.IsDevApp || ((args.InputProperties["shared domain"] as string) != "true")) {
                //dedicated domain
                _key = new object();
                _isVersionSpecific = true;
                _descriptionText = String.Format("Dedicated: {0} #{1}{2}",
                                                    description.VersionId,
                                                    _key.GetHashCode(),
                                                    (description.IsDevApp) ? " (dev)" : String.Empty);
                _sharable = false;
                return;
            }
            
            _sharable = true;

            // Used only when the application has no config file. Otherwise the version-specific
            // key further down is used.
            if (((args.InputProperties["UseGlobalDomain"] as string) == "true") && (!description.UsesConfigFile)) {
                //"Global" shared domain
                _key = "UseGlobalDomain";
                _isVersionSpecific = false;
                _descriptionText = "UseGlobalDomain";
                return;
            }

            if ((args.InputProperties["application type"] as string) == "widget") {
                object cookie = args.InputProperties["application cookie"];
                if (cookie != null && !description.UsesConfigFile) {
                    //each cookie has its own shared domain, common for all its versions
                    _key = cookie + (args.IsUIless ? "-NOUI" : string.Empty);
                    _isVersionSpecific = false;
                    _descriptionText = String.Format("Shared/{0}: {1}", args.IsUIless ? "UI-less" : "Widget", cookie);
                    return;
                }
            }

            //version specific shared domain
            _key = description.VersionId;
            _isVersionSpecific = true;
            _descriptionText = String.Format("Version specific: {0}", _key);
        }

        public object Key {
            get { return _key; }
        }

        public bool IsVersionSpecific {
            get { return _isVersionSpecific; }
        }

        public string DescriptionText {
            get { return _descriptionText; }
        }

        public bool IsPossible {
            get { return _sharable; }
        }

        public bool EnforceAssembliesCompatablity {
            get { return _enforceAssembliesCompatablity; }
        }

        readonly object _key;
        readonly bool _isVersionSpecific;
        readonly string _descriptionText;
        readonly bool _sharable;
        readonly bool _enforceAssembliesCompatablity;
    }
}
