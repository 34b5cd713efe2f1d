/*
 * Reads typed values in order from the stream held in an FGData and tracks how far it has read in
 * m_dataPos. Call init before reading. Each read then moves the position on by the size of what it
 * consumed. While the error flag is set, every read returns a default value and leaves the stream
 * untouched.
 */
using System.IO;

namespace GameOfLife.Life
{
	public class FGDataReader
	{
		private FGData m_data;
		private int m_dataPos;
		private bool m_bError;
		
		public FGDataReader() 
		{ 
			releaseData(); 
		}
		~FGDataReader() 
		{ 
			releaseData(); 
		}
		
		public void init(FGData toRead)
		{
			// Clears any earlier data, flag and position first, so a null argument leaves the
			// reader empty at position 0.
			releaseData();
			if(toRead==null)
				return;
			m_data = toRead;
		}	
		
		public int getDataPos() 
		{ 
			return m_dataPos; 
		}
		public void setDataPos(int pos) 
		{ 
			m_dataPos = pos; 
		}
		public void releaseData() 
		{ 
			m_data = null;    
			m_bError = false;
			m_dataPos = 0;
		}
		
		private bool getError() 
		{ 
			return m_bError; 
		}
		
		public bool readBoolean()
		{
			if(getError())
			{
				return false;
			}
			bool _val;
			_val = m_data.m_data.ReadBoolean();
			m_dataPos++;
			return _val;
		}
		public byte readByte() 
		{
			if(getError()) 
			{ 
				return 0; 
			}
			byte _val;
			_val=m_data.m_data.ReadByte();
			m_dataPos++;
			return _val;
		}
		public short readShort()
		{
			if(getError())
			{ 
				return 0; 
			}
			short _val;
			_val = m_data.m_data.ReadInt16();
			m_dataPos += 2;
			return _val;
		}
		
		public int readInt()
		{
			if(getError())
			{
				return 0;
			}
			int _val;
			_val= m_data.m_data.ReadInt32();
			m_dataPos+=4;
			return _val;
		}
		
		public double readDouble()
		{
			if(getError())
			{
				return 0;
			}
			double _val;
			_val= m_data.m_data.ReadDouble();
			m_dataPos+=8;
			return _val;
		}
		
		public long readLong()
		{
			if(getError())
			{
				return 0;
			}
			long _val;
			_val= m_data.m_data.ReadInt64();
			m_dataPos+=8;
			return _val;
		}

		public string readUTF()
		{
			string _val="";
			
			if(getError())
			{
				return _val;
			}
			
			int retpos=m_dataPos;

			_val=m_data.m_data.ReadString();
			

			// The position moves by the string's character count, so a five-character string adds
			// 5.
			int newdatapos=retpos+_val.Length;
			m_dataPos=newdatapos;


           
			return _val;
		}
		

		public void readRaw(FGData data, int bytesToRead)
		{
			//copy x bytes from current data pos to output
			if(bytesToRead > data.m_allocated)
			{
				return;
			}
			byte[] tempData=m_data.m_data.ReadBytes(bytesToRead);
			MemoryStream tempstream=new MemoryStream(tempData);
			data.adopt(tempstream,bytesToRead);
			data.m_dataLength=bytesToRead;

			m_dataPos+=bytesToRead;
		}

		
	}
}
