/*
 * Builds a comma-separated key=value list, stripping commas from each value so it cannot split an
 * entry; for example, Add("a", "1,2") appends a=12.
 */
using System;
using System.Text;

namespace PrideMex.Hosting.Silverlight
{
  class InitParamsBuilder
  {
    private readonly StringBuilder _text = new StringBuilder();

    public void Add (String key, object value)
    {
      if (_text.Length > 0)
        _text.Append (",");
      _text.Append (key);
      _text.Append ("=");
      _text.Append (value.ToString().Replace (",", String.Empty));
    }

    public override String ToString ()
    {
      return _text.ToString();
    }
  }
}
