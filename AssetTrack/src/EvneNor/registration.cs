/*
 * Decides at start-up whether the application may run, from state kept under the application's
 * registry key: licence agreement, trial start time, expiry flags and a stored unlock code. start
 * picks one of two flows by nagOnStart. Both flows read the registry, build a device identifier
 * and from it a RegId, and recheck any stored code against that RegId. They then show the nag,
 * terms, code entry, expiration or thank-you forms as needed and save the state back. m_bDemoMode,
 * m_bExpired and bool_return_false carry the outcome between these steps, and callers read it
 * through Demo, Expired and the return values of start and ClickSubscribe.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using FenriRio;

namespace EvneNor
{
	public class registration
	{
		/// <summary>
		/// Set from bit 24 of an accepted code; it is never read from or written to the registry,
		/// so each new object starts with it false.
		/// </summary>
		bool m_bAppraisalActive       = false;
		bool m_bAgreedToLicense       = false;
		bool m_bShowKey               = true;
		bool m_bDemoMode              = false;
		bool m_bExpired               = false;
		/// <summary>
		/// Set when a code is rejected in demo mode; once saved as "P", both start paths refuse to
		/// run before any form appears.
		/// </summary>
		bool m_bProcessed             = false;
		bool m_bDemoExpired           = false;
		/// <summary>
		/// Months counted from January 2002 (0 is January 2002), taken from an accepted code;
		/// ClickSubscribe and CheckExpiration add the two together to get the last paid month.
		/// </summary>
		int  m_nStartMonth            = 0;
		int  m_nMonthCount            = 0;
		int  m_nUnlockCode            = 0;
		/// <summary>
		/// Trial start as a Windows FILETIME, stored as D1 (high half) and D2 (low half); both
		/// halves are zero when nothing was stored.
		/// </summary>
		FILETIME m_DemoStartTime;
		string m_strUniqueId;
		string m_strRegId;

		string txt_appName;
		bool bool_nagOnStart;
		bool bool_yearly;
		int expiration_Days;
		/// <summary>
		/// Once set, start and ClickSubscribe set m_bExpired and return false; nothing in this
		/// class clears it again.
		/// </summary>
		bool bool_return_false=false;

		string txt_nag_main;
		string txt_terms_main;
		string txt_subscribe;
		string txt_expiration;
		string txt_RegExpiration;
		string txt_trial_done;
		string txt_invalid_code;

		const int METHOD_BUFFERED = 0;
		const int FILE_ANY_ACCESS = 0;
		const int FILE_DEVICE_HAL = 0x00000101;
		/// <summary>
		/// Packs the HAL device-id request as an I/O control code: device type 0x101 in the high
		/// word and function 21 shifted left by two, giving 0x01010054; buffered method and
		/// any-access add zero bits.
		/// </summary>
		static int IOCTL_HAL_GET_DEVICEID = ((FILE_DEVICE_HAL) << 16) | ((FILE_ANY_ACCESS) << 14) | ((21) << 2) | (METHOD_BUFFERED);

		/// <summary>
		/// The application id, XORed into every entered code before its fields are read.
		/// </summary>
		uint appFileCreator;

		frmnag          frm_nag;
		frmsub          frm_sub;
		frmterms        frm_terms;
		frmthank        frm_thank;
		frmexpire       frm_expire;

		public registration( string appName, int appID, int expirationDays, string subAvaliableTXT, string termsTXT, string subHowToTXT, string subExpiredTXT, bool nagOnStart, bool yearly )
		{
			this.txt_appName = appName;
			this.txt_nag_main = subAvaliableTXT;
			this.txt_terms_main = termsTXT;
			this.txt_subscribe = subHowToTXT;
			this.bool_nagOnStart = nagOnStart;
			expiration_Days=expirationDays;
			txt_RegExpiration=subExpiredTXT;
			bool_yearly = yearly;
			// Convert.ToUInt32 throws OverflowException for a negative appID.
			this.appFileCreator = System.Convert.ToUInt32(appID);
		}

		public string TrialDoneMessage
		{
			set
			{
				txt_trial_done = value;
			}
		}

		public string InvalidCodeMessage
		{
			set
			{
				txt_invalid_code = value;
			}
		}


		/// <summary>
		/// With nagOnStart the nag appears on every run while in demo mode; otherwise it appears
		/// only until the licence is agreed.
		/// </summary>
		public bool start()
		{
			if ( bool_nagOnStart )
			{
				return InitializeWNag();
			}
			else
			{
				return Initialize();
			}
		}

		bool Initialize()
		{
			ReadRegistryValues();

			// A stored "P" flag ends the run as expired before anything else happens.
			if ( m_bProcessed )
			{
				m_bExpired = true;
				return false;
			}

			m_strUniqueId = GetSerialNumber();
			// When the device gives no serial, a random id kept under "Ident" is used instead, so
			// the RegId stays the same from one run to the next.
			if ( m_strUniqueId.Equals("") )
			{
				GetUniqueId();
			}

			if ( !m_bAgreedToLicense )
			{
				MakeRegistrationId();
				showfrm();
			
				// The trial start is set to now after the nag. Nothing is saved until the licence
				// is agreed, so until then each run restarts the trial clock here.
				SYSTEMTIME now = new SYSTEMTIME();
				GetSystemTime( ref now );
				SystemTimeToFileTime( ref now, ref m_DemoStartTime );
			}
			else
			{
				MakeRegistrationId();
			}
			m_bDemoMode = true;
			// A stored code is revalidated against the current RegId on every start. Demo mode is
			// on at this point, so a rejection also saves the "P" flag, and later starts stop at
			// the check above.
			if ( m_nUnlockCode > 0 )
			{
				if ( ProcessUnlockCode( m_nUnlockCode ) )
				{
					if ( bool_yearly )
					{
						// Unlimited if appraisal
						m_bDemoMode = CheckExpiration();
					}
					else
					{
						// Unlimited if not yearly
						m_bDemoMode = false;
					}
				}
				else
				{
					bool_return_false=true;
				}

			}
			if ( m_bDemoMode )
			{
				// check whether the trial period has expired and put up the expiration screen if it has.
				long lDemo = (((long)m_DemoStartTime.dwHighDateTime)<<32) + m_DemoStartTime.dwLowDateTime;
				DateTime DemoDate = DateTime.FromFileTimeUtc(lDemo);
				DateTime currentDate = DateTime.Now;
				TimeSpan DemoSpan   = new TimeSpan( currentDate.Ticks - DemoDate.Ticks );

				// if just expired let him know, else just show nag screen
				if ( m_bDemoExpired || DemoSpan.Days >= expiration_Days )
				{
					// The first time the trial runs out, "DE" is saved, so later runs go straight
					// to the expiration screen without the date test.
					if ( !m_bDemoExpired )
					{
						m_bDemoExpired = true;
						SaveRegistryValues();
					}
					// showexpiration returns true once a code has been entered, even a rejected
					// one; a rejection is caught by bool_return_false below.
					if ( !showexpiration() )
					{
						// if they decided not to subscribe at expired screen end it
						m_bExpired = true;
						return false;
					}
				}
			}
			SaveRegistryValues();
			if ( bool_return_false == true )
			{
				m_bExpired = true;
				return false;
			}
			else if ( !m_bAgreedToLicense )
			{
				m_bExpired = true;
				return false;
			}
			else
			{
			  return true;
			}
		}

		bool InitializeWNag()
		{
			ReadRegistryValues();

			if ( m_bProcessed )
			{
				m_bExpired = true;
				return false;
			}

			m_strUniqueId = GetSerialNumber();
			if ( m_strUniqueId.Equals("") )
			{
				GetUniqueId();
			}
			MakeRegistrationId();

			m_bDemoMode = true;
			if ( m_nUnlockCode > 0 )
			{
				if ( ProcessUnlockCode( m_nUnlockCode ) )
				{
					if ( bool_yearly )
					{
						// Unlimited if appraisal
						m_bDemoMode = CheckExpiration();
					}
					else
					{
						// Unlimited if not yearly
						m_bDemoMode = false;
					}

				}
				else
				{
					bool_return_false=true;
				}

			}

			if ( m_bDemoMode )
			{
				showfrm();
				// Trial length is checked only after agreement. When it is over, the optional
				// txt_trial_done is shown and false is returned, leaving m_bExpired as it was.
				if ( m_bAgreedToLicense && m_bDemoMode )
				{
					// check whether the trial period has expired.
					long lDemo = (((long)m_DemoStartTime.dwHighDateTime)<<32) + m_DemoStartTime.dwLowDateTime;
					DateTime DemoDate = DateTime.FromFileTimeUtc(lDemo);
					DateTime currentDate = DateTime.Now;
					TimeSpan DemoSpan   = new TimeSpan( currentDate.Ticks - DemoDate.Ticks );

					// if just expired let him know
					if ( m_bDemoExpired || DemoSpan.Days >= expiration_Days )
					{
						if ( !m_bDemoExpired )
						{
							m_bDemoExpired = true;
							SaveRegistryValues();
						}
						if ( txt_trial_done != null && txt_trial_done.Length > 0 )
						{
							MessageBox.Show( txt_trial_done, txt_appName );
						}
						return false;
					}
				}
			}

			SaveRegistryValues();
			if ( bool_return_false == true )
			{
				m_bExpired = true;
				return false;
			}
			else if ( !m_bAgreedToLicense )
			{
				m_bExpired = true;
				return false;
			}
			else
			{
				return true;
			}
		}

		public bool ClickSubscribe()
		{
			int nMonth, nYear;
			string szMonth;
			int nRes;
			bool bProcessed;

			if ( !m_bDemoMode )
			{
				// Example: start month 30 and count 12 give 42, so the year is 42/12+2002 = 2005
				// and the month is 42%12 = 6, which is "July 2005".
				nMonth = m_nMonthCount + m_nStartMonth;
				nYear = ( nMonth )/12 + 2002;
				szMonth = String.Format( "{0:d}", nYear );
				nMonth = ( nMonth )%12;
				switch ( nMonth )
				{
				case 0:
					szMonth = "January " + szMonth;
					break;
				case 1:
					szMonth = "February " + szMonth;
					break;
				case 2:
					szMonth = "March " + szMonth;
					break;
				case 3:
					szMonth = "April " + szMonth;
					break;
				case 4:
					szMonth = "May " + szMonth;
					break;
				case 5:
					szMonth = "June " + szMonth;
					break;
				case 6:
					szMonth = "July " + szMonth;
					break;
				case 7:
					szMonth = "August " + szMonth;
					break;
				case 8:
					szMonth = "September " + szMonth;
					break;
				case 9:
					szMonth = "October " + szMonth;
					break;
				case 10:
					szMonth = "November " + szMonth;
					break;
				case 11:
					szMonth = "December " + szMonth;
					break;
				}
				txt_expiration = szMonth;
				if ( !bool_yearly )
				{
					txt_expiration="";
				}
				showfrmthank();
			}
			else
			{
				// frm_terms is used only if the entered code is accepted and the licence is not
				// yet agreed.
				frm_terms = new frmterms();

				bProcessed = false;
				nRes = ShowSubForm();
				if ( nRes == -1 )
				{
					// user hit cancel
					bProcessed = false;
				}
				else
				{
					bProcessed = ProcessUnlockCode( nRes );
				}
				if ( bProcessed )
				{
					// Process code
					if ( !m_bAgreedToLicense )
					{
						frm_terms.setText( txt_terms_main );
						int terms = frm_terms.MyShowDialog();
						if ( terms == 0 )
							m_bAgreedToLicense = true;
					}
				}
				// Cancel or a rejected code leaves demo mode on; an accepted code turns it off.
				m_bDemoMode = !bProcessed;
			}

			if ( bool_return_false == true )
			{
				m_bExpired = true;
				return false;
			}
			else
			{
				return true;
			}
		}


		// Registry management
		// registry is accessed via GetDWORDValue & CreateValueDWORD

		bool ReadRegistryBool(string strKey, bool bDefault)
		{
			// Only a stored 1 reads as true; WriteRegistryBool stores 2 for false, and any value
			// other than 1 also reads as false. A missing value gives bDefault.
			uint value = 1;
			int res = Registry.GetDWORDValue(txt_appName,strKey,ref value);

			if ( res!=0 )
			{
				return bDefault;
			}
			else
			{
				if ( value == 0x1)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		bool ReadRegistryValues()
		{
			int nResult;
			uint tempVal = 0;

			// Create the key for our App incase it has been removed
			nResult = Registry.CreateKey( txt_appName );

			m_bShowKey            = ReadRegistryBool( "ShowKey",  true );
			m_bProcessed          = ReadRegistryBool( "P",        false );
			m_bDemoExpired        = ReadRegistryBool( "DE",       false );
			m_bAgreedToLicense    = ReadRegistryBool( "License",  false);

			nResult = Registry.GetDWORDValue( txt_appName, "D1", ref tempVal ); 
			// A missing D1 or D2 leaves that half at zero; CheckExpiration treats both halves
			// being zero as a trial that has not started.
			if ( nResult != 0 ) m_DemoStartTime.dwHighDateTime = 0;
			else m_DemoStartTime.dwHighDateTime = Convert.ToUInt32( tempVal );

			nResult = Registry.GetDWORDValue( txt_appName, "D2", ref tempVal );
			if ( nResult != 0 ) m_DemoStartTime.dwLowDateTime = 0;
			else m_DemoStartTime.dwLowDateTime = Convert.ToUInt32( tempVal );

			nResult = Registry.GetDWORDValue( txt_appName, "UnlockCode", ref tempVal );
			// Convert.ToInt32 of a uint throws OverflowException for stored codes above
			// int.MaxValue.
			if ( nResult != 0 ) m_nUnlockCode = 0;
			else m_nUnlockCode = Convert.ToInt32( tempVal );

			return true;
		}

		string GetSerialNumber()
		{
			byte[] response = new byte[4096];
			Int32 ret;
			int BytesReturned = 0;

			ret=response.Length;

			// Asks the kernel for the device id into a 4096-byte buffer; when the call fails, the
			// method returns "" and GetUniqueId is used instead.
			bool fRet = KernelIoControl(
				IOCTL_HAL_GET_DEVICEID,
				IntPtr.Zero,
				0,
				response,
				ret,
				ref BytesReturned);

			if (fRet)
			{
				string ssnHex = ""; 
				for (int i=0;i<ret;i++) 
					ssnHex += String.Format("%02X",response[i]); 
				string ssn=ssnHex.Substring(40,2)+ssnHex.Substring(45,9)+ssnHex.Substring(70,6); 
			
				return ssn;
			}

			return "";
		}

		void GetUniqueId( )
		{
			int nResult;
			string strId="";

			// The key is created first so that the read has a key to open; when no Id value is
			// found, a new one is made from a Guid and stored.
			nResult = Registry.CreateKey( "Ident" );
			nResult = Registry.GetStringValue(  "Ident", "Id", ref strId );
			if ( nResult != 0 )
			{
				Guid Id = PocketGuid.NewGuid();

				byte[] bytes = Id.ToByteArray();
				// Only 14 of the 16 bytes are used, each in lowercase hex without zero padding, so
				// a byte 0x05 becomes "5" and the id length varies.
				m_strUniqueId = String.Format( "{0:x}{1:x}{2:x}{3:x}-{4:x}{5:x}-{6:x}{7:x}-{8:x}{9:x}{10:x}{11:x}{12:x}{13:x}",
					bytes[0],
					bytes[1],
					bytes[2],
					bytes[3],
					bytes[4],
					bytes[5],
					bytes[6],
					bytes[7],
					bytes[8],
					bytes[9],
					bytes[10],
					bytes[11],
					bytes[12],
					bytes[13] );
				nResult = Registry.CreateValueString( "Ident", "Id", m_strUniqueId );
			}
			else
			{
				m_strUniqueId = strId;
			}
		}

		void MakeRegistrationId()
		{
			int i;
			int num = 0;
			// The sum of the character codes mod 256 becomes the first seed character; for
			// example, a sum of 1000 gives char 232. Characters 1 to 7 follow, so the unique id
			// needs at least 8 characters.
			for ( i=0; i<m_strUniqueId.Length; i++ )
				num += m_strUniqueId[i];

			char sum = Convert.ToChar( num % 256 );
			string seed = Convert.ToString( sum );
			// Use characters from Unique Id to build seed.
			for ( i=1; i<8; i++ )
			{
				seed += m_strUniqueId[i];
			}
			string serialNumber = "9v7F(&^:Lz%KHG&($P(*YO)*&TgyKuoT&*)";
			char [] serial = serialNumber.ToCharArray();
			char [] work = new char[10];
			int j;
			// Each of the 8 seed characters is XORed with the key string at the same position, and
			// a zero result becomes 1; the two remaining slots of work stay unused.
			for ( i=0; i<seed.Length; i++)
			{
				j = (seed[i]^serial[i%serial.Length])%256;
				if ( j == 0 ) j++;
				work[i] = Convert.ToChar(j);
			}

			string HexConstants = "0123456789AHCDEF";
			char [] hex = HexConstants.ToCharArray();
			string workStr = "";
			int work_length = work.Length;
			int work_ptr = 0;
			int char_value;
			int char_sum = 0;
			m_strRegId="";
			// Each of 8 bytes adds two hex digits and " : " (5 characters, 40 in all), then two
			// digits of the byte sum follow, giving 42 characters. For example, a sum of 1000
			// gives table indexes (1000/16)%16 = 14 and 1000%16 = 8.
			for ( i=0; i<Math.Min(work_length,8); i++ )
			{
				char_value = Convert.ToInt32(work[work_ptr]);
				m_strRegId += hex[char_value/16];
				m_strRegId += hex[char_value%16];
				m_strRegId += " : ";
				workStr += work[work_ptr];
				char_sum += char_value;
				work_ptr++;
			}
			m_strRegId += hex[((char_sum/16)%16)];
			m_strRegId += hex[(char_sum%16)];

			if ( m_strRegId.Length != 42 )
			{
				MessageBox.Show("Your RegId was not generated properly and your code is "+seed+".  Please contact FenriRio for assistance." );
			}
		}

		bool ProcessUnlockCode( int nCode )
		{
			uint nMonth;
			uint nCount, nCounter;
			uint nUnlockCode, nUnlockCheck;
			uint nAppraisal;

			// mask with filecreator, need to store unlock code with fileCreator unmasked
			uint wCode = System.Convert.ToUInt32(nCode);
			uint nRegister = wCode;
			// nRegister keeps the code as entered, because that is the form that is stored and
			// revalidated on the next start.
			wCode = (uint)(wCode ^ appFileCreator);

			// Bits 25-31 give the start month (0-127), bits 10-15 the month count (0-63) and bit
			// 24 the appraisal flag; the remaining bits hold the check value.
			nMonth        = ( wCode & 0xFE000000 ) >> 25;
			nCount        = ( wCode & 0x0000FC00 ) >> 10;
			nAppraisal    = ( wCode & 0x01000000 ) >> 24;// Yield Appraisal

			// Registration code is valid for null FileCreator if appraisal flag set
			if ( m_nUnlockCode > 0 && m_bAppraisalActive )
			{
				nAppraisal = 1;
			}

			//	Get the the Unlock Code minus the Check Sum
			nUnlockCode   = ( wCode & 0x00FF0000 ) >> 6;
			nCounter      = ( wCode & 0x000003FF ) >> 0;
			nUnlockCode   = ( nUnlockCode | nCounter );
			nUnlockCheck = Rotating( m_strRegId, Convert.ToUInt16(m_strRegId.Length), 0x0003FFFB );

			// if check sums are OK then write out a valid Unlock Code and determine time
			if ( nUnlockCode == nUnlockCheck )
			{
				m_nStartMonth = Convert.ToInt32( nMonth );
				m_nMonthCount = Convert.ToInt32( nCount );
				m_bAppraisalActive = nAppraisal == 1;
				m_nUnlockCode = Convert.ToInt32( nRegister );
				m_bDemoMode = false;
				// A month count of 61 switches off yearly expiry for the rest of this object's
				// life.
				if ( m_nMonthCount == 61 )
					bool_yearly=false;
				SaveRegistryValues();
				return true;
			}

			// Unlock Code could not be validated

			// Invalidate Registration Code
			if ( m_bDemoMode == true )
			{
				// In demo mode a rejected code clears the code fields and marks the registration
				// as processed; outside demo mode the current state is only saved again.
				m_nStartMonth = 0;
				m_nMonthCount = 0;
				m_bAppraisalActive = false;
				m_nUnlockCode = 0;
				m_bProcessed = true;
				// Indicate to Application that Subscription is Required
				bool_return_false=true;
				SaveRegistryValues();
				return false;
			}
			SaveRegistryValues();
			return false;
		}

		/// <summary>
		/// Returns true when demo mode should stay on.
		/// </summary>
		bool CheckExpiration()
		{
			int DayLeft;
			int CurrentMonth;
			SYSTEMTIME now = new SYSTEMTIME();

			GetSystemTime( ref now );

			// Processed if Use Registration

			if ( m_nUnlockCode > 0 )
			{
				// Months since January 2002 in UTC; for example, March 2005 gives 3*12+3-1 = 38.
				// The test is strictly greater, so start 30 with count 8 still runs in month 38.
				CurrentMonth = (now.wYear - 2002)*12 + now.wMonth - 1;
				if ( CurrentMonth > ( m_nStartMonth + m_nMonthCount ) )
				{
					MessageBox.Show( "Your trial period has ended.  In order to continue using this product you must subscribe." );
					return true;
				}
				else
					return false;
			}

			// Check Trial Period
			if ( m_DemoStartTime.dwHighDateTime == 0 && m_DemoStartTime.dwLowDateTime == 0 && m_nMonthCount == 63 )
			{
				// The start time has just been set to now, so the span below is zero days, DayLeft
				// is 5 and the method returns false.
				SystemTimeToFileTime( ref now, ref m_DemoStartTime );
			}
			else
			{
				return true;
			}

			bool retval = false;
			DateTime currentTime  = new DateTime(Convert.ToInt32(now.wYear), Convert.ToInt32(now.wMonth), Convert.ToInt32(now.wDay), Convert.ToInt32(now.wHour), Convert.ToInt32(now.wMinute), Convert.ToInt32(now.wSecond), Convert.ToInt32(now.wMilliseconds) );

			// Start a new trial period
			long lDemo = (((long)m_DemoStartTime.dwHighDateTime)<<32) + m_DemoStartTime.dwLowDateTime;
			DateTime demoDate = DateTime.FromFileTimeUtc(lDemo);
			TimeSpan DemoSpan   = new TimeSpan( currentTime.Ticks - demoDate.Ticks );

			if ( DemoSpan.Days >= 5 )
				DayLeft = 0;
			else
				DayLeft = 5 - DemoSpan.Days;
			
			if ( DayLeft <= 0 )
				retval = true;
			else
				retval = false;

			return retval;
		}

		void WriteRegistryBool(string strKey, bool bValue)
		{
			// True is stored as 1 and false as 2.
			uint value = 1;
			if ( bValue != true )
			{
				value = 2;
			}
			Registry.CreateValueDWORD(txt_appName,strKey,value);
		}

		void SaveRegistryValues()
		{
			// Only save values if they have agreed to licence
			if ( !m_bAgreedToLicense )
				return;
			int nResult;

			// Create the key for our App incase it has been removed
			nResult = Registry.CreateKey( txt_appName );

			WriteRegistryBool( "ShowKey",  m_bShowKey );
			WriteRegistryBool( "P",        m_bProcessed );
			WriteRegistryBool( "DE",       m_bDemoExpired );
			WriteRegistryBool( "License",  m_bAgreedToLicense );

			nResult = Registry.CreateValueDWORD( txt_appName, "D1", m_DemoStartTime.dwHighDateTime ); 
			nResult = Registry.CreateValueDWORD( txt_appName, "D2", m_DemoStartTime.dwLowDateTime );
			nResult = Registry.CreateValueDWORD( txt_appName, "UnlockCode", (uint)m_nUnlockCode );
		}

		// Use for Testing Only
		public void ClearRegistration()
		{
			int result;

			// "DE" is not deleted by name; DeleteKey then removes the whole application key,
			// including it. The "Ident" key is not touched.
			result = Registry.DeleteValue( txt_appName, "ShowKey" );
			result = Registry.DeleteValue( txt_appName, "P" );
			result = Registry.DeleteValue( txt_appName, "License" );
			result = Registry.DeleteValue( txt_appName, "D1" ); 
			result = Registry.DeleteValue( txt_appName, "D2" );
			result = Registry.DeleteValue( txt_appName, "UnlockCode" );
			result = Registry.DeleteKey(txt_appName);
		}

		uint Rotating( string key, UInt16 len, uint prime )
		{
			int i;
			char [] ch = key.ToCharArray();
			// The hash starts at the length; the shifts by 5 and 27 rotate it left 5 bits before
			// each character is XORed in. For example, "AB" gives 2, then 64^65 = 1, then 32^66 =
			// 98, and 98 mod 0x3FFFB is 98.
			uint Hash = len;
			for ( i = 0; i < len; i++ )
			{
				Hash = (Hash<<5)^(Hash>>27)^ch[i];
			}
			uint Hashmod = Hash % prime;
			return Hashmod;
		}

		int ShowNagForm()
		{
			frm_nag = new frmnag();
			frm_nag.setText( txt_nag_main );
			frm_nag.setRegID( m_strRegId );
			return frm_nag.MyShowDialog();
		}		
		
		int ShowSubForm()
		{
			frm_sub = new frmsub();
			frm_sub.setRegID( m_strRegId );
			return frm_sub.MyShowDialog();
		}
		
		int ShowTermsForm()
		{
			frm_terms = new frmterms();
			frm_terms.setText( txt_terms_main );
			return frm_terms.MyShowDialog();
		}

		/// <summary>
		/// Returns true only after a rejected code, which makes showfrm ask again; Cancel shows the
		/// nag again instead.
		/// </summary>
		bool PerformUnlockCode()
		{
			bool bRet;
			int nRet;

			nRet = ShowSubForm();
			if ( nRet == -1 )
			{
				showfrm();
			}
			else
			{
				bRet = ProcessUnlockCode( nRet );
				if ( bRet == false )
				{
					// if custom text for invalid code exists, use it
					String txt = txt_invalid_code;
					if ( txt == null || txt.Length==0 )
					{
						txt="The UnlockCode entered is invalid.";
					}
					MessageBox.Show(txt);
					return true;
				}
				else
				{
					// Process code
					m_bDemoMode = false;
					if ( !m_bAgreedToLicense )
					{
						int terms = ShowTermsForm();
						if ( terms == 0 )
							m_bAgreedToLicense = true;
					}
					// Process Code for Appraisal
					if ( m_bAgreedToLicense )
					{
						ShowThankYouForm( true );
					}
				}
			}
			return false;
		}

		void showfrm()
		{
			// Re-Design
			//
			// This function has been redesigned to enable display of the normal
			// nag form until the agreement is acknowledged.  The completion of
			// this function can present three different conditions:
			// 1 = License Agreement not accepted, regid, app continues in DEMO.
			// 2 = License Agreement accepted, regid, app continues in DEMO.
			// 3 = License Agreement accepted, unlock code, app continues in FULL.

			bool bRet;
			int nRet;

			nRet = ShowNagForm();
			// 0 is Unlock: code entry repeats until a code is accepted or Cancel returns to the
			// nag.
			if ( nRet == 0 )
			{
				bRet = PerformUnlockCode();
				while ( bRet == true )
				{
					bRet = PerformUnlockCode();
				} 
			}
			else if ( nRet == 1 )
			{
				if ( m_bAgreedToLicense == false )
				{
					int terms = ShowTermsForm();
					if ( terms == 0 )
					{
						m_bAgreedToLicense = true;
						// Agreeing through Continue starts the trial now, stored as a UTC FILETIME
						// split into its two 32-bit halves.
						long lFileTime = DateTime.Now.ToFileTimeUtc();
						m_DemoStartTime.dwLowDateTime	= (uint)(lFileTime & 0xFFFFFFFF);
						m_DemoStartTime.dwHighDateTime	= (uint)(lFileTime >> 32);

					}
				}
			}
			else
			{
				// the user quit at the nag form
				bool_return_false = true;
			}
		}

		/// <summary>
		/// Returns false on Exit or on Cancel at code entry, and true once a code has been
		/// processed, whether or not it was accepted.
		/// </summary>
		bool showexpiration()
		{
			bool bRet;
			int nRet;
			frm_terms = new frmterms();
			frm_expire = new frmexpire();
			frm_expire.setText( txt_RegExpiration );
			nRet = frm_expire.MyShowDialog();
			if ( nRet == 1 )
			{
				// exit
				return false;
			}
			else if ( nRet == 0 )
			{
				// subscribe or open form with code
				nRet = ShowSubForm();
				if ( nRet == -1 )
				{
					return false;
				}
				else
				{
					bRet = ProcessUnlockCode( nRet );
					if ( bRet == true )
					{
						// Process code
						if ( m_bAgreedToLicense == false )
						{
							frm_terms.setText( txt_terms_main );
							int terms = frm_terms.MyShowDialog();
							if ( terms == 0 )
								m_bAgreedToLicense = true;
						}
					}
				}
			}
			return true;
		}
		
		int ShowThankYouForm()
		{
			return ShowThankYouForm( false );
		}

		int ShowThankYouForm( bool bHideRenew )
		{
			frm_thank = new frmthank();
			frm_thank.setText( txt_subscribe );
			frm_thank.setExpiration( txt_expiration );
			frm_thank.HideRenew = bHideRenew;

			return frm_thank.MyShowDialog();
		}

		void showfrmthank()
		{
			frm_terms = new frmterms();
			// Without yearly expiry, the thank-you form shows no end month.
			if ( (bool_yearly == false) || (txt_expiration==null) )
				txt_expiration="";
			int nRet = ShowThankYouForm();
			if ( nRet == 1 )
			{
				int nRes;
				bool bOk;
				nRes = ShowSubForm();
				if ( nRes == -1 )
				{
					// user hit cancel
					return;
				}
				else
				{
					bOk = ProcessUnlockCode( nRes );
				}
				if ( bOk == true )
				{
					// Process code
					if ( m_bAgreedToLicense == false )
					{
						frm_terms.setText( txt_terms_main );
						int terms = frm_terms.MyShowDialog();
						if ( terms == 0 )
							m_bAgreedToLicense = true;
					}
				}
			}
		}

		/// <summary>
		/// Field order and 16-bit sizes must match the native SYSTEMTIME layout for the coredll
		/// calls.
		/// </summary>
		[CLSCompliant(false)]
			public struct SYSTEMTIME {
			public ushort wYear;
			public ushort wMonth;
			public ushort wDayOfWeek;
			public ushort wDay;
			public ushort wHour;
			public ushort wMinute;
			public ushort wSecond;
			public ushort wMilliseconds;
		}

		/// <summary>
		/// The low half comes first, as in the native FILETIME layout.
		/// </summary>
		[CLSCompliant(false)]
			public struct FILETIME {
			public uint dwLowDateTime;
			public uint dwHighDateTime;
		}

		[DllImport("coredll.dll")]
		static extern bool KernelIoControl(int IoControlCode,IntPtr InputBuffer,int InputBufferSize,byte[] OutputBuffer,int OutputBufferSize,ref int BytesReturned );

		[DllImport("coredll.dll")]
		[CLSCompliant(false)]
		public static extern void GetSystemTime(ref SYSTEMTIME lpSystemTime);


		[DllImport("coredll.dll")]
		static extern bool SystemTimeToFileTime( ref SYSTEMTIME lpSystemTime, ref FILETIME lpFileTime );

		public bool Expired
		{
			get
			{
				return m_bExpired;
			}
		}

		public bool Demo
		{
			get
			{
				return m_bDemoMode;
			}
		}

		public bool AgreeToLicence
		{
			get
			{
				return m_bAgreedToLicense;
			}
		}
	}
}
