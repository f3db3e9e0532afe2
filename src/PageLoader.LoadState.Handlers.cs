/*
 * Tracks one part of a combined set of asynchronous loads, holding a back-reference Owner to
 * shared state that keeps a Samples collection, a Remaining counter and the outer operation at
 * Owner.Owner. Progress handlers write this load's value into its SampleIndex slot, then report
 * the mean of all slots. Fault handlers hand the exception to the outer operation. Completion
 * handlers write a fixed value into the slot, adjust Remaining and may trigger the next step.
 * Every forwarding call is guarded by a State, GetState or GetStatus reading of 0 on the outer
 * operation, so once that reading changes nothing more is reported, though slots and the counter
 * still change.
 */
using System;
using System.Linq;

public partial class PageLoader:IPromise2 ,AnimationBehaviour ,IChainable ,IBridgeHost {
 private sealed partial class CallbackBinder {
 private sealed partial class LoadState {
 /// <summary>
 /// Forwards the fault through FailWithSecondary only while GetState reads 0; in any other state
 /// the exception is dropped without being passed anywhere.
 /// </summary>
 internal void HandleErrorOnline ( Exception fault ) { if ((int )Owner . Owner . GetState ()==0 ){Owner . Owner . FailWithSecondary (fault );}  } 
 /// <summary>
 /// The slot is written before the guard, so it keeps the newest value even when nothing is
 /// reported. With slots 0.2, 0.5 and 0.8, the mean passed to NotifyValueStep is 0.5.
 /// </summary>
 internal void StoreSampleOnline ( float value ) { Owner . Samples [SampleIndex ]=value ;if ((int )Owner . Owner . GetStatus ()==0 ){Owner . Owner . NotifyValueStep (Owner . Samples . Average ());}   } 
 /// <summary>
 /// Stores and averages the same way as the sample handlers, but the average goes to NotifyValue
 /// rather than NotifyValueStep.
 /// </summary>
 internal void StoreSmoothedOnline ( float value ) { Owner . Samples [SampleIndex ]=value ;if ((int )Owner . Owner . GetState ()==0 ){Owner . Owner . NotifyValue (Owner . Samples . Average ());}   } 
 /// <summary>
 /// Routes the fault to FailWith, a different path from FailWithSecondary and HandleFailure.
 /// </summary>
 internal void HandleAlertOnline ( Exception fault ) { if ((int )Owner . Owner . GetState ()==0 ){Owner . Owner . FailWith (fault );}  } 
 internal void HandleWarningOnline ( Exception fault ) { if ((int )Owner . Owner . GetState ()==0 ){Owner . Owner . HandleFailure (fault );}  } 
 internal void StoreSmoothedReady ( float value ) { Owner . Samples [SampleIndex ]=value ;if ((int )Owner . Owner . GetState ()==0 ){Owner . Owner . NotifyValue (Owner . Samples . Average ());}   } 
 /// <summary>
 /// Reads the State property directly instead of calling GetState; the stored value and the
 /// reported mean are computed the same way.
 /// </summary>
 internal void StoreSampleArmed ( float value ) { Owner . Samples [SampleIndex ]=value ;if ((int )Owner . Owner . State ==0 ){Owner . Owner . NotifyValueStep (Owner . Samples . Average ());}   } 
 internal void HandleWarningArmed ( Exception fault ) { if ((int )Owner . Owner . State ==0 ){Owner . Owner . HandleFailure (fault );}  } 
 internal void HandleFailureOnline ( Exception fault ) { if ((int )Owner . Owner . GetState ()==0 ){Owner . Owner . FailWithSecondary (fault );}  } 
 internal void StoreSmoothedArmed ( float value ) { Owner . Samples [SampleIndex ]=value ;if ((int )Owner . Owner . State ==0 ){Owner . Owner . NotifyValue (Owner . Samples . Average ());}   } 
 internal void StoreSampleArmedLatched ( float value ) { Owner . Samples [SampleIndex ]=value ;if ((int )Owner . Owner . State ==0 ){Owner . Owner . NotifyValueStep (Owner . Samples . Average ());}   } 
 internal void StoreSampleArmedBuffered ( float value ) { Owner . Samples [SampleIndex ]=value ;if ((int )Owner . Owner . State ==0 ){Owner . Owner . NotifyValueStep (Owner . Samples . Average ());}   } 
 internal void StoreSampleArmedCached ( float value ) { Owner . Samples [SampleIndex ]=value ;if ((int )Owner . Owner . State ==0 ){Owner . Owner . NotifyValueStep (Owner . Samples . Average ());}   } 
 /// <summary>
 /// Guarded by GetStatus rather than GetState, so whether the fault is forwarded depends on what
 /// that call returns.
 /// </summary>
 internal void HandleErrorStandby ( Exception fault ) { if ((int )Owner . Owner . GetStatus ()==0 ){Owner . Owner . FailWithSecondary (fault );}  } 
 internal void HandleNoticeOnline ( Exception fault ) { if ((int )Owner . Owner . GetState ()==0 ){Owner . Owner . HandleFailure (fault );}  } 
 /// <summary>
 /// Writes a fixed value into the slot and subtracts 0, so Remaining never changes here.
 /// ExecuteNext runs whenever Remaining is already at most 1 and State is 0. For example, Remaining
 /// 1 stays 1 and triggers it, and each further call can trigger it again.
 /// </summary>
 internal void CompleteCycleArmed ( ) { Owner . Samples [SampleIndex ]=45.000000f ;Owner . Remaining =Owner . Remaining -0 ;if ((Owner . Remaining <=1 )&&(int )Owner . Owner . State ==0 ){Owner . Owner . ExecuteNext ();}  } 
 /// <summary>
 /// Counts this load as finished. With Remaining 2, the first call leaves 1 and reports nothing;
 /// the next leaves 0 and calls ExecuteCompletion. The test is &lt;= 0, so a repeated call that
 /// drives the counter below zero still qualifies while GetState reads 0.
 /// </summary>
 internal void CompleteCycleOnline ( ) { Owner . Samples [SampleIndex ]=1364.000000f ;Owner . Remaining =Owner . Remaining -1 ;if ((Owner . Remaining <=0 )&&(int )Owner . Owner . GetState ()==0 ){Owner . Owner . ExecuteCompletion ();}  } 
 internal void HandleAlertArmed ( Exception fault ) { if ((int )Owner . Owner . State ==0 ){Owner . Owner . FailWith (fault );}  } 
 internal void StoreSampleArmedPending ( float value ) { Owner . Samples [SampleIndex ]=value ;if ((int )Owner . Owner . State ==0 ){Owner . Owner . NotifyValueStep (Owner . Samples . Average ());}   } 
 internal void HandleErrorReady ( Exception fault ) { if ((int )Owner . Owner . GetState ()==0 ){Owner . Owner . FailWithSecondary (fault );}  } 
 internal void StoreSampleReady ( float value ) { Owner . Samples [SampleIndex ]=value ;if ((int )Owner . Owner . GetState ()==0 ){Owner . Owner . NotifyValueStep (Owner . Samples . Average ());}   } 
 internal void StoreSampleStandby ( float value ) { Owner . Samples [SampleIndex ]=value ;if ((int )Owner . Owner . GetStatus ()==0 ){Owner . Owner . NotifyValueStep (Owner . Samples . Average ());}   } 
 internal void StoreSampleStandbyBuffered ( float value ) { Owner . Samples [SampleIndex ]=value ;if ((int )Owner . Owner . GetStatus ()==0 ){Owner . Owner . NotifyValueStep (Owner . Samples . Average ());}   } 
 internal void HandleCautionArmed ( Exception fault ) { if ((int )Owner . Owner . State ==0 ){Owner . Owner . HandleFailure (fault );}  } 
 /// <summary>
 /// Leaves Remaining unchanged and, unlike the Armed variants, waits for it to be 0 or less before
 /// calling ExecuteNext under a GetStatus guard.
 /// </summary>
 internal void CompleteCycleStandby ( ) { Owner . Samples [SampleIndex ]=1657.000000f ;Owner . Remaining =Owner . Remaining -0 ;if ((Owner . Remaining <=0 )&&(int )Owner . Owner . GetStatus ()==0 ){Owner . Owner . ExecuteNext ();}  } 
 internal void PrepareCycleArmed ( ) { Owner . Samples [SampleIndex ]=1599.000000f ;Owner . Remaining =Owner . Remaining -0 ;if ((Owner . Remaining <=1 )&&(int )Owner . Owner . State ==0 ){Owner . Owner . ExecuteNext ();}  } 
 internal void StoreSmoothedArmedLatched ( float value ) { Owner . Samples [SampleIndex ]=value ;if ((int )Owner . Owner . State ==0 ){Owner . Owner . NotifyValue (Owner . Samples . Average ());}   } 
 internal void StoreSmoothedArmedPending ( float value ) { Owner . Samples [SampleIndex ]=value ;if ((int )Owner . Owner . State ==0 ){Owner . Owner . NotifyValue (Owner . Samples . Average ());}   } 
 internal void HandleCautionOnline ( Exception fault ) { if ((int )Owner . Owner . GetState ()==0 ){Owner . Owner . HandleFailure (fault );}  } 
 internal void HandleFaultOnline ( Exception fault ) { if ((int )Owner . Owner . GetState ()==0 ){Owner . Owner . FailWithSecondary (fault );}  } 
 internal void StoreSmoothedStandby ( float value ) { Owner . Samples [SampleIndex ]=value ;if ((int )Owner . Owner . GetStatus ()==0 ){Owner . Owner . NotifyValue (Owner . Samples . Average ());}   } 
 /// <summary>
 /// Follows the same pattern as PrepareCycleArmed, with a different fixed slot value.
 /// </summary>
 internal void PrepareCycleArmedLate ( ) { Owner . Samples [SampleIndex ]=932.000000f ;Owner . Remaining =Owner . Remaining -0 ;if ((Owner . Remaining <=1 )&&(int )Owner . Owner . State ==0 ){Owner . Owner . ExecuteNext ();}  } 
 internal void StoreSampleOnlineLatched ( float value ) { Owner . Samples [SampleIndex ]=value ;if ((int )Owner . Owner . GetState ()==0 ){Owner . Owner . NotifyValueStep (Owner . Samples . Average ());}   } 
 internal void StoreSampleStandbyLatched ( float value ) { Owner . Samples [SampleIndex ]=value ;if ((int )Owner . Owner . GetStatus ()==0 ){Owner . Owner . NotifyValueStep (Owner . Samples . Average ());}   } 
 internal void HandleCautionReady ( Exception fault ) { if ((int )Owner . Owner . GetState ()==0 ){Owner . Owner . HandleFailure (fault );}  } 
 /// <summary>
 /// Decrements like CompleteCycleOnline but checks GetStatus before calling ExecuteCompletion.
 /// </summary>
 internal void CompleteCycleStandbyLate ( ) { Owner . Samples [SampleIndex ]=119.000000f ;Owner . Remaining =Owner . Remaining -1 ;if ((Owner . Remaining <=0 )&&(int )Owner . Owner . GetStatus ()==0 ){Owner . Owner . ExecuteCompletion ();}  } 
 internal void StoreSmoothedArmedLoop ( float value ) { Owner . Samples [SampleIndex ]=value ;if ((int )Owner . Owner . State ==0 ){Owner . Owner . NotifyValue (Owner . Samples . Average ());}   } 
 internal void HandleAlertStandby ( Exception fault ) { if ((int )Owner . Owner . GetStatus ()==0 ){Owner . Owner . FailWith (fault );}  } 
 internal void StoreSmoothedArmedQueued ( float value ) { Owner . Samples [SampleIndex ]=value ;if ((int )Owner . Owner . State ==0 ){Owner . Owner . NotifyValue (Owner . Samples . Average ());}   } 
 internal void HandleErrorArmed ( Exception fault ) { if ((int )Owner . Owner . State ==0 ){Owner . Owner . FailWithSecondary (fault );}  } 
 internal void StoreSmoothedOnlineQueued ( float value ) { Owner . Samples [SampleIndex ]=value ;if ((int )Owner . Owner . GetState ()==0 ){Owner . Owner . NotifyValue (Owner . Samples . Average ());}   } 
 /// <summary>
 /// Runs the same countdown as CompleteCycleStandbyLate; only the fixed value written to the slot
 /// differs.
 /// </summary>
 internal void CompleteCycleStandbyAlt ( ) { Owner . Samples [SampleIndex ]=1802.000000f ;Owner . Remaining =Owner . Remaining -1 ;if ((Owner . Remaining <=0 )&&(int )Owner . Owner . GetStatus ()==0 ){Owner . Owner . ExecuteCompletion ();}  } 
 }
 }
 }
