using PerseusApi.Matrix;
using PerseusApi.Document;
using PerseusApi.Generic;
using BaseLibS.Param;
using BaseLibS.Graph;
using Utils;

namespace PluginBase
{
}
