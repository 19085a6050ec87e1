/*
 * Keeps, for each sharing key, a singly linked list of Nodes, where each node stands for one
 * hosting domain and the assembly paths merged into it. GetRecordFor finds a compatible node, or
 * pushes a new one onto the list head, while holding _synchRoot, and then returns a NodeProxy. The
 * thread that will launch the domain creates it and calls SetDomain. Other threads block in
 * Node.Aquire until that happens, or until the launching proxy is disposed without a domain.
 * Release counts down the node's uses; at zero it unlinks the node and disposes the domain.
 * _byDomain maps each published domain back to its key, so Release can find the right list.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using PrideMex.Util;
using PrideMex.Util.Deployment;

namespace PrideMex.Hosting {
    class ConcurrentHostingDomains : HostingDomains {
        /// <summary>
        /// One candidate domain per node, and nodes for the same key are chained through Next. The
        /// node's own monitor guards _domain, _useCount and _released, and lets waiting threads
        /// sleep until SetDomain pulses them.
        /// </summary>
        private class Node {

            private readonly AssemblyPaths _paths;
            private HostingDomain _domain;
            /// <summary>
            /// Is 0 until SetDomain runs. After that it is 1, or 2 for a permanent domain, plus one
            /// for each successful Aquire.
            /// </summary>
            private int _useCount;
            /// <summary>
            /// Becomes true once Release drops the count to zero. From then on Aquire returns null
            /// instead of handing out a disposed domain.
            /// </summary>
            private bool _released;

            private BlurStudyBarrier _blurStudyBarrier = new BlurStudyBarrier();

            public Node Next { get; set; }

            /// <summary>
            /// The id of the thread that created the node inside GetRecordFor. It appears only in
            /// the failure message that NodeProxy throws.
            /// </summary>
            public int ThreadId { get; private set; }

            public BlurStudyBarrier BlurStudyBarrier { get { return _blurStudyBarrier; } }

            public Node(AssemblyPaths paths) {
                ThreadId = Thread.CurrentThread.ManagedThreadId;
                _paths = paths;
            }

            /// <summary>
            /// May run only once per node, because a second call finds _useCount non-zero and
            /// throws. A null domain is the cancel signal. The count still becomes 1, so waiting
            /// threads wake up, receive a null domain and fail.
            /// </summary>
            public void SetDomain(HostingDomain domain) {
                lock(this) {
                    if(_useCount != 0) {
                        throw new InvalidOperationException("Repeated HostingDomain.Node.SetDomain call: _useCount was " + _useCount);
                    }
                    _domain = domain;
                    // The extra count for a permanent domain keeps it from ever reaching zero.
                    // Example: the creator sets a normal domain (count 1) and two threads acquire
                    // it (count 3); three releases bring it to 0 and it is disposed. With a
                    // permanent domain the count starts at 2, so the same three releases leave 1.
                    _useCount = (domain != null && domain.IsPermanent) ? 2 : 1;
                    Monitor.PulseAll(this);
                }
            }

            public bool IsCompatibleWith(JaltetraFile[] files) {
                return _paths.IsCompatibleWith(files);
            }

            public void MergeWith(JaltetraFile[] files) {
                _paths.MergeWith(files);
            }

            public bool Wraps(HostingDomain domain) {
                return _domain == domain;
            }

            public HostingDomain Aquire() {
                lock(this) {
                    // Waits with no timeout, so a launcher that never calls SetDomain or Dispose
                    // leaves these threads blocked. The loop re-checks the state after each
                    // wake-up.
                    while(_useCount == 0 && !_released) {
                        Monitor.Wait(this); //just forever
                    }
                    if(_released) {
                        return null;
                    }
					
                    ++_useCount;
                    return _domain;
                }
            }

            /// <summary>
            /// Takes the node lock, like Aquire; the caller also holds _synchRoot, as Release in the
            /// outer class does.
            /// </summary>
            public bool Release() {
                lock(this) {
                    if(_useCount <= 0) {
                        throw new InvalidOperationException("Invalid HostingDomain.Node.Release call: _useCount was " + _useCount);
                    }
                    // The node counts as released only on the transition to zero. The outer
                    // Release unlinks and disposes the domain only when this returns true.
                    _released = --_useCount == 0;
                    return _released;
                }
            }
        };

        /// <summary>
        /// The record handed to a caller of GetRecordFor. If Domain is null, this caller is the
        /// launcher: it must either call SetDomain or Dispose the record.
        /// </summary>
        private class NodeProxy : IRecord {

            private readonly ConcurrentHostingDomains _domains;
            private readonly object _sharingKey;
            private readonly Node _node;
            private HostingDomain _domain;

            public NodeProxy(ConcurrentHostingDomains domains, Node node, object sharingKey, bool isNew, Boolean? isDataLayerAppInBlurStudy, JaltetraFile[] files) {
                _sharingKey = sharingKey;
                _domains = domains;
                _node = node;
                // By default, only the thread that added the node launches. When a flag is given,
                // the node's BlurStudyBarrier decides instead, based on the files and the flag.
                var isLaunching = isNew; //we are launching the "data layer" application...
                if (isDataLayerAppInBlurStudy.HasValue) { // ...lets find out
                    isLaunching = _node.BlurStudyBarrier.Wait(_node, files, isDataLayerAppInBlurStudy.Value);
                }
                if (!isLaunching) {
                    // Non-launchers share the domain and take one use on it. A null result means
                    // the launch was cancelled or the node is already released.
                    _domain = _node.Aquire();
                    if (_domain == null) {
                        throw new Exception(String.Format("Thread {0} failed to create domain {1}", _node.ThreadId, sharingKey));
                    }
                }
            }

            public HostingDomain Domain {
                get { return _domain; }
            }

            /// <summary>
            /// Registers the domain in _byDomain before node.SetDomain wakes the waiting threads.
            /// That way any thread that receives the domain can later Release it. Dictionary.Add
            /// throws if this domain was already registered.
            /// </summary>
            public void SetDomain(HostingDomain domain) {
                if(domain == null) {
                    throw new ArgumentNullException("domain");
                }
                _domain = domain;
                lock(_domains._synchRoot) {
                    _domains._byDomain.Add(domain, _sharingKey);
                }
                _node.SetDomain(domain);
            }

            public IList<string> BlurStudyPacAssemblies {
                get { return _node.BlurStudyBarrier.PacAssemblies; } 
            }

            /// <summary>
            /// Only a launcher that never set a domain has anything to undo. A proxy that holds a
            /// domain gives it back through the outer Release instead.
            /// </summary>
            public void Dispose() {
                if (_domain != null) {
                    return; //no cleanup needed here
                }
                // Unlinking comes first, so new GetRecordFor calls cannot find the cancelled node.
                // Only then are the waiting threads woken with a null domain.
                _domains.RemoveNode(_node, _sharingKey);
                _node.SetDomain(null); //cancels the node
            }
        };

        /// <summary>
        /// Maps each key to the head of its node list; the newest node comes first.
        /// </summary>
        private readonly Dictionary<object, Node> _byKey;
        /// <summary>
        /// Maps each domain to its key. It has an entry only after NodeProxy.SetDomain, so it lists
        /// every domain currently handed out.
        /// </summary>
        private readonly Dictionary<HostingDomain, object> _byDomain;
        private readonly object _synchRoot;

        public ConcurrentHostingDomains() {
            Logger.WriteLine(LoggingLevels.Info, "Using ConcurrentHostingDomains");
            _byKey = new Dictionary<object, Node>();
            _byDomain = new Dictionary<HostingDomain, object>();
            _synchRoot = new object();
        }

        /// <summary>
        /// Node lookup and insertion happen under _synchRoot. The NodeProxy is built outside the
        /// lock, because it may block in Aquire, and the launcher's SetDomain needs _synchRoot to
        /// publish the domain.
        /// </summary>
        public override HostingDomains.IRecord GetRecordFor(object sharingKey, JaltetraFile[] files, bool checkAssembliesConflict, Boolean? isDataLayerAppInBlurStudy) {
            bool isNew = false;
            Node node;
            lock(_synchRoot) {
                node = FindNode(sharingKey, files, checkAssembliesConflict);
                if(node == null) {
                    node = AddNode(sharingKey, files);
                    isNew = true;
                }
            }
            return new NodeProxy(this, node, sharingKey, isNew, isDataLayerAppInBlurStudy, files);
        }

        public override void Release(HostingDomain domain, bool synch) {
            lock(_synchRoot) {
                object key;
                // A domain that never went through SetDomain, or one already released to zero, is
                // ignored.
                if(!_byDomain.TryGetValue(domain, out key)) {
                    return; //No domain was ever passed successfully through IRecord
                }
                Node head = _byKey[key];
                Node node = head;
                Node prev = head;
                while(!node.Wraps(domain)) {
                    prev = node;
                    node = node.Next;
                    if(node == null) {
                        throw new ArgumentException("Domain not found", "domain");
                    }
                }

                // Other users remain, so the node stays linked.
                if(!node.Release()) {
                    return;
                }
				
                //_useCount == 0
                if(node == head) {
                    // When the head is removed, the next node becomes the new head. If there is
                    // none, the key is dropped entirely.
                    if(node.Next != null) {
                        _byKey[key] = node.Next;
                    }
                    else {
                        _byKey.Remove(key);
                    }
                }
                else {
                    prev.Next = node.Next;
                }
                _byDomain.Remove(domain);
            }
            // Disposal runs after _synchRoot is released, so a slow dispose does not block other
            // lookups.
            domain.Dispose(synch);
        }

        public override void ReportCasSecurityInfo() {
            lock(_synchRoot) {
                foreach(HostingDomain domain in _byDomain.Keys) {
                    domain.ReportCasSecurityInfo();
                }
            }
        }

        /// <summary>
        /// Returns the node to reuse for these files, or null. In either case the files are merged
        /// into the chosen node's paths.
        /// </summary>
        private Node FindNode(object sharingKey, JaltetraFile[] files, bool checkAssembliesConflict) {
            Node head;
            _byKey.TryGetValue(sharingKey, out head);
            Node node = head;
            // This loop runs at most once. Without the conflict check, the head node is taken as
            // it is.
            while (!checkAssembliesConflict && node != null) {
                //we assume all versions are compatible and there is only ONE hosting domain for given sharingKey
                node.MergeWith(files);
                return node;
            }
            // With the conflict check, the first compatible node is taken. The walk starts at the
            // newest node.
            while(node != null) {
                if(node.IsCompatibleWith(files)) {
                    node.MergeWith(files);
                    return node;
                }
                node = node.Next;
            }
            return null;
        }

        private Node AddNode(object sharingKey, JaltetraFile[] files) {
            Node head;
            _byKey.TryGetValue(sharingKey, out head);
            // The new node becomes the head, and any existing list hangs off its Next.
            return _byKey[sharingKey] = new Node(new AssemblyPaths(files)){Next = head};
        }

        /// <summary>
        /// Unlinks the node in the same way Release does. It takes _synchRoot itself because
        /// NodeProxy.Dispose calls it without holding the lock, and it throws if the node is no
        /// longer in the list.
        /// </summary>
        private void RemoveNode(Node node, object key) {
            lock(_synchRoot) {
                Node head = _byKey[key];
                Node current = head;
                Node previous = head;
                while(current != node) {
                    previous = current;
                    current = current.Next;
                    if(current == null) {
                        throw new ArgumentException("Node not found", "node");
                    }
                }
                if(current == head) {
                    if(current.Next != null) {
                        _byKey[key] = current.Next;
                    }
                    else {
                        _byKey.Remove(key);
                    }
                }
                else {
                    previous.Next = current.Next;
                }
            }
        }
    }
}
