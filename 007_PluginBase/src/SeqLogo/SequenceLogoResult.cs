/*
 * Holds the arrays of a sequence logo analysis in readonly fields and builds a new
 * SequenceLogoControl over them each time a UI element is requested; the class is marked
 * serializable.
 */
using BaseLib.Graphic;
using BaseLibS.Drawing;
using BaseLibS.Graph;
using BaseLibS.Param;
using BaseLibS.Util;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using System;
using System.Drawing;
using System.Windows.Forms;
using Color = BaseLibS.Drawing.Color2;


namespace PluginBase.SeqLogo {
    [Serializable]
    public class SequenceLogoResult : IAnalysisResult {
        private readonly string[] plotNames;
        private readonly float[][,] plotDatas;
        private readonly float[][] scaleFactors;
        private readonly float[][,] pvals;
        private readonly int[] sums;
        private readonly IMatrixData mdata;
        private readonly string heading;


        /// <summary>
        /// The argument order differs from the control's constructor, which takes mdata before
        /// sums.
        /// </summary>
        public SequenceLogoResult(string[] plotNames, float[][,] plotDatas, float[][] scaleFactors,
            float[][,] pvals, int[] sums, IMatrixData mdata, string heading) {
            this.plotNames = plotNames;
            this.plotDatas = plotDatas;
            this.scaleFactors = scaleFactors;
            this.pvals = pvals;
            this.sums = sums;
            this.mdata = mdata;
            this.heading = heading;
        }


        /// <summary>
        /// newMatrix becomes the control's callback for the p-value export.
        /// </summary>
        public object CreateUiElement(Action<string> updateStatusLabel, Action<IData> newMatrix) {
            return new SequenceLogoControl(plotNames, plotDatas, scaleFactors, pvals, mdata, sums, newMatrix);
        }


        public string Heading => heading;
    }
}
