/*
 * Pairs a state name with a predicate over two doubles that decides whether it matches.
 */
using System;

namespace IrisClientMetro
{
    public class WindowState
    {
        public string State { get; set;}
        public Func<double, double, bool> MatchCriterium { get; set;}
    }
}
