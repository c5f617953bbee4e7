namespace BaseLibS.Util{
	public static class StringUtils{
		public static string Concat(string separator, string[] items){
			return string.Join(separator, items);
		}
	}
}
