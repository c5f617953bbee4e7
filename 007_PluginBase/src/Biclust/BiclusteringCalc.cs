/*
 * Declares the kinds of column change, internal to the assembly, and a three-state player state.
 */
using System;
using PluginBase.Biclust;
using PluginBase.Ica.Calc.Classifiers;

namespace PluginBase.Biclust {
    internal enum ChangeColumnType { Left, Right, Single, Unrestricted }

    public enum PlayerState { Running, Paused, NotRunning }
}
