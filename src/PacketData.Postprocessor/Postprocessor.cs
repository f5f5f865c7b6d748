/*
 * Runs two retrieval stages against an IRetriever: one builds the access point list and one builds
 * the packet descriptor list. Each stage blocks the calling thread while a background monitor,
 * started through MonitorWorkflows, reports progress from shared counters. The monitor stops when
 * the stage clears its flag in a finally block. The single ProgressHandler is shared by both
 * stages, and the packet stage moves its minimum and maximum from band to band. A cancellation
 * token set through CancelToken before a build call reaches both the monitors and the blocking
 * runs, and a cancelled stage returns an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PacketEngine;
using Infrastructure.Models;
using RalnoVan.Shared.CoreWiFi;
using RalnoVan.WiFi.Interfaces;
using PacketEngine.Interfaces;
using System.Threading;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace PacketData.Postprocessor
{
    using ManagedPacketDescriptor = Infrastructure.Models.ManagedPacketDescriptor;

    [Serializable]
    public class Postprocessor
    {
        /// <summary>
        /// Leaves every field at its default, while the build methods and Close use retriever and
        /// progress, so those need the other constructor.
        /// </summary>
        public Postprocessor()
        {
        }

        /// <summary>
        /// Progress runs in percent: the access points take the first half, then the packet
        /// collection, the address resolution and the final list take the bands up to 70, 90 and
        /// 100.
        /// </summary>
        public Postprocessor(IRetriever retriever, IProgressNotifier progressNotifier)
        {
            this.retriever = retriever;
            this.progressNotifier = progressNotifier;
            // The handler starts in the 0 to 50 band used by the access point stage.
            this.progress = new ProgressHandler(progressNotifier, 0, 50);
            this.PACKET_COLLECTION_PROGRESS_MAX = 70;
            this.PACKET_UNRESOLVED_PROGRESS_MAX = 90;
            this.PACKET_TO_LIST_PROGRESS_MAX = 100;
        }

        internal IRetriever retriever;
        internal IProgressNotifier progressNotifier;
        internal int PACKET_COLLECTION_PROGRESS_MAX;
        internal int PACKET_UNRESOLVED_PROGRESS_MAX;
        internal int PACKET_TO_LIST_PROGRESS_MAX;
        /// <summary>
        /// These two flags are read by the monitor loops and stay true only while their stage runs.
        /// </summary>
        internal bool monitorBssidFlag = false;
        internal bool monitorPacketsFlag = false;
        internal ProgressHandler progress;
        /// <summary>
        /// Defaults to a token that never cancels; it is read when each stage starts.
        /// </summary>
        internal CancellationToken cancellationToken;

        public CancellationToken CancelToken
        {
            get { return cancellationToken; }
            set { cancellationToken = value; }
        }

        public void MonitorBssidProgressAsync() 
        {
            this.monitorBssidFlag = true;
            // Start returns at once and runs the loop on the thread pool, and the token can end
            // the loop too.
            FSharpAsync.Start(MonitorWorkflows.CreateBssidMonitorWorkflow(this, null), FSharpOption<CancellationToken>.Some(cancellationToken));
        }

        public void MonitorPacketProgressAsync() 
        {
            this.monitorPacketsFlag = true;
            FSharpAsync.Start(MonitorWorkflows.CreatePacketMonitorWorkflow(this, null), FSharpOption<CancellationToken>.Some(cancellationToken));
        }

        public List<WiFiAccessPoint> BuildBssidCollectionAsync()
	    {

            List<WiFiAccessPoint> aps;
            // Started before the fetch so that progress shows during the scan.
            this.MonitorBssidProgressAsync();
            try { 
                var collectionTask = RetrievalWorkflows.FetchBssidsAsync(this.retriever);
                // Runs the fetch on this thread and blocks; a cancellation surfaces as
                // OperationCanceledException, which is caught below.
                var bssids = SeqModule.ToList(FSharpAsync.RunSynchronously(collectionTask, null, FSharpOption<CancellationToken>.Some(cancellationToken)));
                var tasks = AccessPointConverter.ConvertAllAsync(bssids);
                var apsAsync = FSharpAsync.RunSynchronously(tasks, null, FSharpOption<CancellationToken>.Some(cancellationToken));

                // Keeps the first access point for each MAC address, so two entries with one
                // address become one.
                aps = SeqModule.DistinctBy(FSharpFunc<WiFiAccessPoint, IMacAddress>.FromConverter(ap => ap.ItsMacAddress), apsAsync).ToList();
            }
            catch (OperationCanceledException)
            {
                // A cancellation gives an empty list, while any other exception propagates after
                // the finally block.
                aps = new List<WiFiAccessPoint>();
            }
            finally
            {
                // This is cleared on every path, a failure too, so the monitor loop always ends.
                this.monitorBssidFlag = false;
            }
            // Marks the band as complete; this is skipped when an uncaught exception leaves the
            // method.
            progress.Report(1d);
            return aps.ToList();
	    }

        public List<ManagedPacketDescriptor> BuildPacketCollectionAsync()
        {
            List<ManagedPacketDescriptor> packets;

	    try
	    {
                // Started inside try, so the finally block clears the flag even if collection
                // throws.
                this.MonitorPacketProgressAsync();

                // The band moves from 50 to 70, which assumes the maximum is still the 50 set by
                // the constructor.
                this.progress.minimum = this.progress.maximum;
                this.progress.maximum = this.PACKET_COLLECTION_PROGRESS_MAX;

                // Blocks until every packet is converted, because the conversion is run without
                // this token.
                var collectionTask = RetrievalWorkflows.CollectPacketDescriptors(this.retriever);

                // The band moves to 70 to 90 for the processing pass.
                progress.minimum = progress.maximum;
                progress.maximum = this.PACKET_UNRESOLVED_PROGRESS_MAX; 

                FSharpAsync.RunSynchronously(PacketProcessing.ProcessPacketsAsync(collectionTask), null, FSharpOption<CancellationToken>.Some(cancellationToken));
                
                // The last band, 90 to 100, covers the copy into a list.
                progress.minimum = progress.maximum;
                progress.maximum = this.PACKET_TO_LIST_PROGRESS_MAX; 

                packets = new List<ManagedPacketDescriptor>(collectionTask);
            }
            catch (OutOfMemoryException)
            {
                // Out of memory propagates unchanged after the finally block.
                throw;
            }
            catch (OperationCanceledException)
            {
                packets = new List<ManagedPacketDescriptor>();
            }
            finally
            {
                // Cleared on every path, a cancellation too, so the packet monitor stops and the
                // notifier leaves its running state.
                this.monitorPacketsFlag = false;
                this.progressNotifier.ItsActiveFlag = false;
                // Reported on every path, an error too, so the bar always reaches the top of the
                // band.
                progress.Report(1d);
            }

            return packets;
	    }

        public void Close()
        {
            // Releases the retriever, which the build methods use, so call it only after they are
            // done.
            this.retriever.Dispose();
        }
    }
}
