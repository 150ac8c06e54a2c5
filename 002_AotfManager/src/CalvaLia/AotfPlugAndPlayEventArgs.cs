/*
 * Carries one enumeration pass's results to subscribers as three sets of devices keyed by device
 * path: newly seen, already known and still attached, and no longer attached.
 */
using System;
using System.Collections.Generic;
  
namespace CalvaLia
 {
 public class AotfPlugAndPlayEventArgs : EventArgs
  {
  public SortedDictionary<String, AotfDevice> Arrivals;
  public SortedDictionary<String, AotfDevice> Departures;
  public SortedDictionary<String, AotfDevice> Returnees;

  /// <summary>
  /// All three sets start empty, so a handler can loop over any of them without a null check.
  /// </summary>
  public AotfPlugAndPlayEventArgs()
   {
   Arrivals   = new SortedDictionary<String, AotfDevice>();
   Departures = new SortedDictionary<String, AotfDevice>();
   Returnees  = new SortedDictionary<String, AotfDevice>();
   } // end Constructor
  } // end class AotfPlugAndPlayEventArgs
 } // end namespace CalvaLia
