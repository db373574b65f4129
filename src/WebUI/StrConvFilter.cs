namespace WebUI
{
	using System.IO;
	using System.Text;
	using System.Web;
	using Microsoft.VisualBasic;
	/// <summary>
	/// 过滤stream
	/// </summary>
	public class StrConvFilter : Stream
	{
		/// <summary>
		/// Wraps sink. When isGB is true, text is converted to simplified Chinese; when false, to
		/// traditional.
		/// </summary>
		public StrConvFilter(Stream sink, bool isGB)
		{
			_sink = sink;
			_isGB = isGB;
		}

		public override bool CanRead { get { return true; } }

		public override bool CanSeek { get { return true; } }

		public override bool CanWrite { get { return true; } }

		public override long Length { get { return 0; } }

		public override long Position {
			get { 
				return _position; 
			}
			set {
				_position = value;
			}
		}

		public override long Seek(long offset, SeekOrigin direction)
		{
			return _sink.Seek(offset, direction);
		}

		public override void SetLength(long length)
		{
			_sink.SetLength(length);
		}

		public override void Close()
		{
			_sink.Close();
		}

		public override void Flush()
		{
			_sink.Flush();
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			return _sink.Read(buffer, offset, count);
		}
		public override void Write(byte[] buffer, int offset, int count)
		{
			// Only a content type of exactly text/html is converted; other bytes go to sink
			// unchanged. The chunks are decoded with the response charset by one decoder, which
			// keeps a character split between two writes for the next one.
			if (HttpContext.Current.Response.ContentType == "text/html")
			{
				Encoding enc = Encoding.GetEncoding(HttpContext.Current.Response.Charset);
				if (_decoder == null) _decoder = enc.GetDecoder();
				char[] chars = new char[_decoder.GetCharCount(buffer, offset, count)];
				string html = new string(chars, 0, _decoder.GetChars(buffer, offset, count, chars, 0));

                VbStrConv conversion = _isGB ? VbStrConv.SimplifiedChinese : VbStrConv.TraditionalChinese;
                html = Microsoft.VisualBasic.Strings.StrConv(html, conversion, 2052);

				// Converted text can differ in byte length, so the count comes from the converted
				// string.
				_sink.Write(enc.GetBytes(html), 0, enc.GetByteCount(html));
			}
			else
			{
				_sink.Write(buffer, offset, count);
			}
		}

		private Stream _sink;
		private long _position;
		private bool _isGB;
		private Decoder _decoder;
	}

	
}
