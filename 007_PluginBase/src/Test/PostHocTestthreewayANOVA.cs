/*
 * Declares an internal class whose only member is an empty parameterless constructor.
 */
using BaseLibS.Graph;
using BaseLibS.Num;
using BaseLibS.Param;
using PerseusApi.Document;
using PerseusApi.Generic;
using PerseusApi.Matrix;

namespace PluginBase.Test{
	internal class PostHocTestthreewayANOVA{
		public PostHocTestthreewayANOVA()
		{
			
		}
	}
}
