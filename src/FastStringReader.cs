using System;

/// <summary>
/// Reads a string line by line. A line ends at "\n", "\r" or "\r\n"; ReadLine returns null after
/// the last line.
/// </summary>
public class FastStringReader : IDisposable {
	private string _text;
	private int _pos;
	
	public FastStringReader(string text) {
		_text = text;
		_pos = 0;
	}
	
	public string ReadLine() {
		if(_text == null || _pos >= _text.Length) {
			return null;
		}
		int start = _pos;
		while(_pos < _text.Length) {
			char c = _text[_pos];
			if(c == '\n' || c == '\r') {
				string line = _text.Substring(start, _pos - start);
				_pos++;
				if(c == '\r' && _pos < _text.Length && _text[_pos] == '\n') {
					_pos++;
				}
				return line;
			}
			_pos++;
		}
		return _text.Substring(start);
	}
	
	public void Close() {
		_text = null;
	}
	
	public void Dispose() {
		Close();
	}
}
