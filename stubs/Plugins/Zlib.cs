// Stand-in for zlib.net's ZOutputStream: an inflating writer on System.IO.Compression.ZLibStream.
using System;
using System.IO;
using System.IO.Compression;

namespace zlib
{
    public class ZOutputStream : Stream
    {
        private readonly Stream output;
        private readonly MemoryStream received = new MemoryStream();
        private long inflated;

        public ZOutputStream(Stream output)
        {
            this.output = output;
        }

        public override bool CanRead { get { return false; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return true; } }
        public override long Length { get { throw new NotSupportedException(); } }
        public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }

        public override void Write(byte[] buffer, int offset, int count)
        {
            // Bytes are only buffered here, and nothing reaches output until Flush or Dispose.
            // zlib.net's ZOutputStream inflates and writes during each Write.
            received.Write(buffer, offset, count);
        }

        public override void Flush()
        {
            MemoryStream all = new MemoryStream();
            using (ZLibStream inflater = new ZLibStream(new MemoryStream(received.GetBuffer(), 0, (int)received.Length), CompressionMode.Decompress))
            {
                inflater.CopyTo(all);
            }
            if (all.Length > inflated)
            {
                output.Write(all.GetBuffer(), (int)inflated, (int)(all.Length - inflated));
                inflated = all.Length;
            }
            output.Flush();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && output.CanWrite)
            {
                Flush();
            }
            base.Dispose(disposing);
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }
    }
}
