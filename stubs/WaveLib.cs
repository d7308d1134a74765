// Stand-in for WaveLib, the winmm wave in/out wrapper the SIP control plays and records call audio with.
// FifoStream is plain data and works for real; WaveOutPlayer and WaveInRecorder stand in for the sound
// devices: they ask for and hand over buffers at the pace of the format, and no sound is heard or taken.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace WaveLib
{
	public delegate void BufferFillEventHandler(IntPtr data, int size);
	public delegate void BufferDoneEventHandler(IntPtr data, int size);

	[StructLayout(LayoutKind.Sequential)]
	public class WaveFormat
	{
		public short wFormatTag = 1;
		public short nChannels;
		public int nSamplesPerSec;
		public int nAvgBytesPerSec;
		public short nBlockAlign;
		public short wBitsPerSample;
		public short cbSize;

		public WaveFormat(int rate, int bits, int channels)
		{
			nChannels = (short)channels;
			nSamplesPerSec = rate;
			wBitsPerSample = (short)bits;
			nBlockAlign = (short)(channels * bits / 8);
			nAvgBytesPerSec = rate * nBlockAlign;
		}
	}

	/// <summary>A first-in first-out byte stream: writes append, reads take from the front.</summary>
	public class FifoStream : Stream
	{
		private readonly Queue<byte[]> m_Buffers = new Queue<byte[]>();
		private int m_Offset;
		private long m_Size;

		public override bool CanRead { get { return true; } }
		public override bool CanSeek { get { return false; } }
		public override bool CanWrite { get { return true; } }
		public override long Length { get { lock (this) { return m_Size; } } }
		public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }

		/// <summary>Drops everything queued.</summary>
		public override void Flush()
		{
			lock (this)
			{
				m_Buffers.Clear();
				m_Offset = 0;
				m_Size = 0;
			}
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			byte[] block = new byte[count];
			Array.Copy(buffer, offset, block, 0, count);
			lock (this)
			{
				m_Buffers.Enqueue(block);
				m_Size += count;
			}
		}

		/// <summary>Reads up to count bytes; returns how many there were.</summary>
		public override int Read(byte[] buffer, int offset, int count)
		{
			lock (this)
			{
				int done = 0;
				while (done < count && m_Buffers.Count > 0)
				{
					byte[] block = m_Buffers.Peek();
					int n = Math.Min(count - done, block.Length - m_Offset);
					Array.Copy(block, m_Offset, buffer, offset + done, n);
					done += n;
					m_Offset += n;
					if (m_Offset == block.Length)
					{
						m_Buffers.Dequeue();
						m_Offset = 0;
					}
				}
				m_Size -= done;
				return done;
			}
		}

		public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
		public override void SetLength(long len) { throw new NotSupportedException(); }
	}

	/// <summary>A sound device stand-in that hands buffers of bufferSize bytes to a callback at the format's pace.</summary>
	public abstract class WaveDevice : IDisposable
	{
		private readonly Timer m_Timer;
		private readonly IntPtr m_Buffer;
		private readonly int m_Size;
		private bool m_Closed;

		protected WaveDevice(WaveFormat format, int bufferSize)
		{
			m_Size = bufferSize;
			m_Buffer = Marshal.AllocHGlobal(bufferSize);
			int ms = Math.Max(1, bufferSize * 1000 / Math.Max(1, format.nAvgBytesPerSec));
			m_Timer = new Timer(Tick, null, ms, ms);
		}

		protected abstract void Process(IntPtr data, int size);

		private void Tick(object state)
		{
			lock (this)
			{
				if (!m_Closed)
					Process(m_Buffer, m_Size);
			}
		}

		/// <summary>Closes the device; returns once no callback is running.</summary>
		public void Dispose()
		{
			m_Timer.Dispose();
			lock (this)
			{
				if (m_Closed)
					return;
				m_Closed = true;
				Marshal.FreeHGlobal(m_Buffer);
			}
		}
	}

	public class WaveOutPlayer : WaveDevice
	{
		private readonly BufferFillEventHandler m_FillProc;

		public WaveOutPlayer(int device, WaveFormat format, int bufferSize, int bufferCount, BufferFillEventHandler fillProc)
			: base(format, bufferSize)
		{
			m_FillProc = fillProc;
		}

		protected override void Process(IntPtr data, int size)
		{
			m_FillProc(data, size);
		}
	}

	public class WaveInRecorder : WaveDevice
	{
		private readonly BufferDoneEventHandler m_DoneProc;

		public WaveInRecorder(int device, WaveFormat format, int bufferSize, int bufferCount, BufferDoneEventHandler doneProc)
			: base(format, bufferSize)
		{
			m_DoneProc = doneProc;
		}

		// No microphone here: the recorder hands over silence.
		protected override void Process(IntPtr data, int size)
		{
			Marshal.Copy(new byte[size], 0, data, size);
			m_DoneProc(data, size);
		}
	}
}
