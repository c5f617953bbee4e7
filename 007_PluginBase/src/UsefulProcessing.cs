using PerseusApi.Matrix;
using PerseusApi.Document;
using PerseusApi.Generic;
using BaseLibS.Param;
using BaseLibS.Graph;
using BaseLibS.Api;
using BaseLibS.Api.Generic;
using Utils;
using IConfigurable = BaseLibS.Api.Generic.IConfigurable;

namespace PluginBase
{
}
