using System;
using System.IO;
using System.Text;
using System.Collections;

/*
 * FileSystem.cs - 文件操作
 * 
 * class ConfigFile				配置文件处理类
 * class TxtFile				文本文件
 * 
 */

/*
 * Config.ini -> Load -> Read "DisableRefresh" -> get	1		-> save to Var `DisableRefresh'="1"	-> AddKey()
 *	| 		`INI Var= new ConfigFile'							   |
 *	|													    |
 *	|_ <- close <- Config.ini [ DisableRefresh=1 ] <- SaveFile()_|
 */

namespace Zalterix.Lib.FileSystem
{
	// 此为特定的类型子集，用于对固定格式的 Config.ini 文件进行添加 读取操作
	public class ConfigFile
	{
		private TxtFile txt;		// 文本文件

		// Public 可被外界访问的方法
		#region Methordes
		
		public ConfigFile()			// 构造函数
		{
				txt = new TxtFile();		// 创建 TxtFile 对象
		}
		
		/// <summary>
		/// Any file that is already open is closed without saving, so unsaved edits are lost. A
		/// missing file is created empty so that Open can succeed.
		/// </summary>
		public bool OpenFile( string Filename )				// 读取文件到内存
		{
			try
			{
				if ( txt.Ready )				// 如果文件已经打开，则关闭他
				{
					txt.Close( false );			// 将其关闭
				}
				// The setter refreshes the exists flag. This must run before the Exists check
				// below.
				txt.FileName = Filename;			// 把要打开的文件名给 txt
				if ( !txt.Exists )				// 如果文件不存在
				{
					txt.Create();				// 新建
				}
				return txt.Open();					// 打开文件，并返回成功还是失败值
			}
			catch
			{
				return false;					// 出错，返回 false
			}
		}

		// 得到键值对中的值，为字符串数组，这是由于可能有多个相同的键，所以返回数组
		public string[] GetValue( string KeyName )			// 得到字符串数组
		{
			try
			{
				// Returns null if no file is open. Callers must open a file with OpenFile first.
				if ( txt == null || !txt.Ready )			// 如果没有初始化，则退出
				{
					return null;					// 返回 null，表示没有读取到
				}
				if (KeyName.Trim().Length < 1)				// 如果键名没有输入，则退出
				{
					return null;
				}
				KeyName = KeyName.Trim();				// 去掉前后的空格，这样如果在键前后加个空格也是可以效的
				ArrayList KeyNameList = new ArrayList();		// 建立一个内部获取地数组

				// 读取到的行为 键=值，需要分割
				for ( int iCount = 1; iCount <= txt.Length; iCount ++ )		// 循环读取每一行
				{
					string str = txt.ReadLine(iCount);		// 获取行
					str = str.Trim();					// 去掉前后的空格
					// The text before the first '=' must be the key, so a key "Port" does not
					// match a line "PortMax=5". Every such line counts as a match.
					if ( str != null && str.Split ( '=' )[0].Trim() == KeyName )	// 如果为指定键
					{
						// All the text after the first '=' is taken, so "a=b=c" yields "b=c". A
						// line with no '=' is skipped.
						string[] valueTmp = str.Split ( new char[] { '=' } , 2 );		// 按第一个 = 分割字符为数组
						if ( valueTmp.Length >= 2 )					// 如果大于 2，有共有 2 个或 2 个以上
						{
							KeyNameList.Add( valueTmp[1].Trim() );	// 添加到保存地 KeyNameList 数组
						}
					}
				}
				
				if ( KeyNameList.Count == 0)					// 如果没有读取到内容
				{
					return null;						// 返回 null
				}

				// 读取完成，将得到的值写入到 KeyNameValue 字符串数组中，返回值到外界调用者
				string[] KeyNameValue = new string[KeyNameList.Count];
				for ( int i = 0; i < KeyNameList.Count; i ++ )
				{
					KeyNameValue[i] = (string)KeyNameList[i];
				}			
				return KeyNameValue;
			}
			catch		// 如果发生错误，则返回 null
			{
				return null;
			}
		}					// GetValue 结束

		// 增加键值对
		// KeyName 键 ,Value = 值
		public bool AddKey( string KeyName ,string Value)			// 添加子项
		{
			try
			{
				if ( txt == null || !txt.Ready)					// 如果没有打开 config.ini 文件
				{
					return false;						// 添加失败
				}
				// Appends a line without checking for an existing key, so the same key can appear
				// more than once. GetValue returns all of them.
				string fileLine = KeyName + "=" + Value;		// 准备写入值
				return txt.AddLine( fileLine );					// 获取添加的返回值
			}
			catch			// 如果操作不成功
			{
				return false;			// 添加失败
			}
		}

		// 得到程序的第一个值，为字符串，这忽略了获取多个相同键地方法，方便调用
		public string GetFirstValue( string KeyName )		// 得到字符串
		{
			try
			{
				if ( txt == null || !txt.Ready )			// 如果没有初始化，则退出
				{
					return null;					// 返回 null，表示没有读取到
				}
				if (KeyName.Trim().Length < 1)				// 如果键名没有输入，则退出
				{
					return null;
				}
				KeyName = KeyName.Trim();				// 去掉前后的空格，这样如果在键前后加个空格也是可以效的

				// 读取到的行为 键=值，需要分割
				for ( int iCount = 1; iCount <= txt.Length; iCount ++ )		// 循环读取每一行
				{
					string str = txt.ReadLine(iCount);		// 获取行
					str = str.Trim();					// 去掉前后的空格
					if ( str != null && str.Split ( '=' )[0].Trim() == KeyName )	// 如果为指定键
					{
						string[] valueTmp = str.Split ( new char[] { '=' } , 2 );		// 按第一个 = 分割字符为数组
						if ( valueTmp.Length >= 2 )					// 如果大于 2，有共有 2 个或 2 个以上
						{
							return valueTmp[1].Trim();			// 处理完成，返回
						}
					}
				}

				// 没有返回值，则返回 null
				return null;
			}
			catch		// 如果发生错误，则返回 null
			{
				return null;
			}
		}					// GetFirstValue 结束

		// 更新程序集中的某项的值
		// KeyName = 键 NewValue = 新的的值 Index = 具体操作第几行 【从 0 开始】
		public bool UpdateKey( string KeyName , string NewValue , int Index )
		{
			try
			{
				int iIndex = 0;								// 临时计数器
				if ( txt == null || !txt.Ready )			// 如果没有初始化，则退出
				{
					return false;							// 修改失败
				}
				if ( KeyName.Trim().Length < 1)				// 如果键名没有输入，则退出
				{
					return false;
				}
				KeyName = KeyName.Trim();					// 去掉前后的空格，这样如果在键前后加个空格也是可以效的

				for (int iCount = 1; iCount <= txt.Length; iCount ++)		// 循环读取文件内容
				{
					string str = txt.ReadLine(iCount);			// 读取到的字符串写入到 str
					str = str.Trim();							// 去掉前后空格
					// Index counts the lines of the key only, not file lines. Index 1 is the second
					// line whose text before the first '=' is KeyName.
					if ( str != null && str.Split ( '=' )[0].Trim() == KeyName )	// 如果读取到的键为指定键
					{
						if ( iIndex == Index )					// 如果到达匹配数
						{
							// The whole line is rewritten with the trimmed key, so any spacing or
							// extra "=" parts of the old line are dropped.
							string NewKeyValue = KeyName + "=" + NewValue;		// 生成键值对
							return txt.UpdateLine( iCount , NewKeyValue );		// 把修改的结果写入到缓冲区，并且返回
						}
						iIndex ++;				// 到达下一个索引
					}	// str 循环结束
				}	// 指定键循环结束

				return false;						// 没有找到修改内容，返回 false
			}
			catch
			{
				return false;
			}
		}

		// 删除程序集中的某项的键
		// KeyName = 键 Index = 具体操作第几行 【从 0 开始】
		public bool DeleteKey( string KeyName , int Index )
		{
			try
			{
				int iIndex = 0;								// 临时计数器
				if ( txt == null || !txt.Ready)					// 如果没有初始化，则退出
				{
					return false;							// 修改失败
				}
				for (int iCount = 1; iCount <= txt.Length; iCount ++)		// 循环读取文件内容
				{
					string str = txt.ReadLine(iCount);			// 读取到的字符串写入到 str
					str = str.Trim();							// 去掉前后空格
					// Unlike the other key methods, the key is not trimmed or checked for being
					// blank here. A blank key matches the lines with nothing before their '='.
					if ( str != null && str.Split ( '=' )[0].Trim() == KeyName )	// 如果读取到的键为指定键
					{
						if ( iIndex == Index )					// 如果到达匹配数
						{
							// Removing the line shifts the later lines down. Returning at once
							// keeps iCount from pointing at the wrong line.
							return txt.DeleteLine( iCount );	// 删除该行，并且返回
						}
						iIndex ++;				// 到达下一个索引
					}	// str 循环结束
				}	// 指定键循环结束

				return false;						// 没有找到修改内容，返回 false
			}
			catch
			{
				return false;
			}
		}

		// 将缓冲中的内容保存到文件中，不关闭文件
		public bool SaveFile(string FileName)
		{
			return txt.SaveFile( FileName );
		}

		// 将缓冲区中的内容保存到文件，不关闭文件
		public bool SaveFile()
		{
			return txt.SaveFile( );							// 调用文本对象的保存方法
		}

		#endregion		// Method
	}

	/// <summary>
	/// TxtFile 专用于操作一般文本文本
	/// 1.用新建对象的初始化，注文件名。
	/// 2.确定文本的文件名。
	/// 3.打开文附名指定的文件进到缓冲区。
	/// 4.读写缓冲区（要知道写内容要保存到文件才写入文件）。
	/// 5.可以手动保存缓冲区。
	/// </summary>
	public class TxtFile
	{
		// 私有变量及方法
		#region Fileds
		private string filename;			// 文本文件名
		private bool exists;					// 是否存在该文件
		private bool ready;					// 是否已经准备好使用
		private bool changed;				// 是否需要写入文本
		private ArrayList list;				// 缓冲文本内容
		private Encoding encoding;			// 缓冲区编码格式

		// 获得有关文件的信息
		private void getfileinfo()
		{
			try
			{
				if ( filename != null )				// 如果文件名已经被赋值
				{
					FileInfo f1 = new FileInfo( filename );	// 判断该文件是否存在
					if ( f1.Exists )				// 如果存在
					{
						exists = true;				// 返回存在标志
					}
					else
					{
						exists = false;				// 返回不存在文件		
					}
				}
				else
				{
					exists = false;					// 返回不存在文件		
				}
			}
			catch
			{
				exists = false;					// 返回不存在文件		
			}
		}

		#endregion

		// 构造函数
		#region TxtFile
		public TxtFile()				// 构造函数，初始化
		{
			ready = false;				// 没有允许标志
			exists = false;				// 文件不存在
			changed = false;			// 文件没有改变
			filename = null;			// 文件名为空
			list = new ArrayList();		// 新建一个文件行链表
			// Code page 936 is used unless the other constructor is given a code page. The same
			// encoding is used for both reading and saving.
			encoding = Encoding.GetEncoding( 936 );		// 默认编码为中文编码
		}
		
		public TxtFile( int CodePage )				// 构造函数，指定代码页
		{
			ready = false;				// 没有允许标志
			exists = false;				// 文件不存在
			changed = false;			// 文件没有改变
			filename = null;			// 文件名为空
			list = new ArrayList();		// 新建一个文件行链表
			encoding = Encoding.GetEncoding( CodePage );		// 使用指定的编码
		}
		#endregion

		#region Properties		// 属性
		public bool Ready			// 已经具备操作条件
		{
			get { return ready; }
		}
		public bool Exists			// 属性：存在标志
		{
			get { return exists; }
		}
		public int Length			// 属性：获得操作对象文件行数
		{
			get { return list.Count; }
		}

		public bool Changed			// 属性：文件是否改变 
		{
			get { return changed; }
		}
		public string FileName								// 设置文件名
		{
			get { return filename; }
			set									// 设置文件名
			{
				if ( ready && !Close(true) )	// 如果当前文件已被打开，关闭当前文件，并且保存当前文件
					return;				// 保存失败，保留当前文件及其缓冲区
				filename = value;			// 把并且给定文件名给文件名变量 filename
				changed = false;			// 设置文件没有被改变
				getfileinfo();				// 更新获得文件信息
			}
		}
		#endregion

		// 以上变量属性给外部修改提供接口

		// 以下是方法
		#region Methords
		
		public bool Create()			// 文件的新建动作
		{
			try
			{
				if ( filename != null )		// 如果文件已经被赋值
				{
					// FileMode.Create truncates an existing file to zero length.
					FileStream fs = new FileStream( filename , FileMode.Create , FileAccess.Write , FileShare.ReadWrite );		// 以共享读写的方式新建文件
					fs.Close();				// 关闭文件
					exists = true;			// 设置存在标志
					return true;			// 正常运行
				}
				else
				{
					exists = false;			// 否则文件为空
					return false;			// 返回失败
				}
			}
			catch
			{
				return false;				// 返回失败
			}		// end try
		}


		// 打开文件，添加到内部数组操作
		public bool Open()				// 文件的打开
		{
			try
			{
				if ( filename != null )			// 如果文件名已经被初始化
				{	
					if ( exists )				// 如果文件已经存在
					{
						string s;
						FileInfo inf = new FileInfo( filename );		// 得到文件大小
						// An empty file is not read, but it still counts as opened with zero
						// lines.
						if ( inf.Length > 0 )							// 如果有文件内容
						{
							FileStream fs = new FileStream( filename , FileMode.Open , FileAccess.Read , FileShare.ReadWrite );
							StreamReader sr = new StreamReader ( fs , encoding );		// 打开文件读取器用预先设定地编码
							// Lines are appended to the current list. Close replaces the list, so
							// a reopened file does not keep the old lines.
							do
							{
								// 将文件写入到数组 list 按照每行进行读取
								s = sr.ReadLine();					// 从流中读取一行
								if ( s != null )					// 如果得到的一行不为空
								{	
									// ReadLine strips the line endings. SaveFile writes each line
									// back with WriteLine, so the file always ends with a newline
									// after saving.
									list.Add( s );					// 增加一条到 ArrayList 链表
								}
							} while ( s != null );					// 直到文件尾部
							sr.Close();						// 读取完成，文件关闭
							fs.Close();						// 流关闭
						}
						ready = true;						// 已经准备好
						return true;						// 返回成功的值
					}
					else
					{
						ready = false;						// 没有完成初始化
						return false;						// 没有打开，准备标志为 false
					}
				}
				else			// 如果文件名为空
				{
					ready = false;						// 没有完成初始化
					return false;				// 返回失败，错误的操作
				}
			}
			catch
			{
				ready = false;						// 没有完成初始化
				return false;						// 出现错误准备标志为 false 返回 false
			}
		}	// end

		// 将缓冲区中的内容保存到文件
		public bool SaveFile()		// 文件的保存操作
		{
			try
			{
				if ( ready )			// 如果准备好进行操作
				{
					// This overwrites the whole file from the buffer. It writes regardless of the
					// changed flag.
					FileStream fs = new FileStream( filename , FileMode.Create , FileAccess.Write , FileShare.ReadWrite );
					StreamWriter sw = new StreamWriter ( fs , encoding );		// 打开文件写入器
					for ( int i = 0 ; i < list.Count ; i ++ )				// 遍历内部 list 数组，写入所有内容						
					{
						sw.WriteLine( list[i].ToString() );			// 写入一个内部数组到文件				
					}
					sw.Close();			// 写入完成，文件关闭
					fs.Close();			// 流关闭
					return true;		// 写入成功返回 true
				}
				else	// 没有打开，文件
				{
					return false;	// 返回失败
				}
			}
			catch
			{
				return false;		// 返回失败
			}
		}		// end


		// 另存为文件
		public bool SaveFile( string name )		// 另存为文件
		{
			try
			{
				if ( ready )				// 如果准备好进行操作
				{
					FileStream fs = new FileStream( name , FileMode.Create , FileAccess.Write , FileShare.ReadWrite );
					StreamWriter sw = new StreamWriter ( fs , encoding );		// 打开文件输入流
					for ( int i = 0 ; i < list.Count ; i ++ )				// 遍历内部 list 数组，写入所有内容						
					{
						sw.WriteLine( list[i].ToString() );			// 写入一行内部数组到文件				
					}
					sw.Close();			// 写入完成，文件关闭
					fs.Close();			// 流关闭
					return true;		// 写入成功返回 true
				}
				else	// 没有打开，文件
				{
					return false;	// 返回失败
				}
			}
			catch
			{
				return false;		// 返回失败
			}
		}		// end


		// 关闭文件并保存
		public bool Close( bool save )						// 关闭文件
		{
			try
			{
				if ( ready == true )			// 如果文件已经打开
				{
					if ( save == true && !SaveFile() )		// 如果需要保存，保存文件
					{
						return false;				// 保存失败，保留缓冲区，返回 false
					}
					ready = false;					// 准备标志
					// Clearing exists and filename means FileName must be set again before Open.
					exists = false;					// 文件窗体状态
					changed = false;				// 更改文本状态
					filename = null;				// 文本文件名为空
					list = new ArrayList();			// 移除文件内容
					return true;					// 成功执行，返回
				}
				else
				{
					return false;					// 如果没有打开文件，返回 false
				}
			}
			catch
			{
				return false;						// 如果出现问题，返回 false
			}
		}

		// 关闭文件不保存
		public bool Close()						// 关闭文件
		{
			try
			{
				if ( ready == true )			// 如果文件已经打开
				{
					ready = false;					// 准备标志
					exists = false;					// 文件窗体状态
					changed = false;				// 更改文本状态
					filename = null;				// 文本文件名为空
					list = new ArrayList();			// 移除文件内容
					return true;					// 成功执行，返回
				}
				else
				{
					return false;					// 如果没有打开文件，返回 false
				}
			}
			catch
			{
				return false;						// 如果出现问题，返回 false
			}
		}

		// 从文本文件中读文本
		public string ReadLine(int id)		// 得到文件的一行
		{
			string str = null;					// 方法的局部变量，先为空
			try
			{
				// Line ids are 1-based, so valid ids run from 1 to Length. An out-of-range id
				// returns null instead of throwing.
				if ( ready && id > 0 && id <= list.Count )	// 如果已经初始化并且查找行不为 0 且行数小于等于文件行数
				{
					str = list[ id - 1 ].ToString();	// 直接从链表中获取元素，并且转换为字符串
					return str;					// 找到的字符串返回
				}
				else
				{
					return str; 				// 没有找到返回 null
				}
			}
			catch
			{
				str = null;						// 没有获得到
				return str;						// 没有找到返回 null
			}
		}				// end

		// 更新内部数组的某一行
		public bool UpdateLine ( int id , string str )		// 写一行内部到内部数组
		{
			try
			{
				// A null str is refused, so a line can never hold null. ToString on list items
				// therefore always succeeds.
				if ( ready && id > 0 && id <= list.Count && str != null)				// 如果已经初始化并且查找行不为 0 且行数小于等于文件行日且更新内容不为空
				{
					list[id - 1] = str;		// 设置更新字符
					changed = true;				// 修改文件标志
					return true;					// 修改成功返回 true
				}
				else
				{
					return false;					// 修改失败返回 false
				}
			}
			catch
			{
				return false;						// 修改失败返回 false
			}
		}

		// 删除文件中的一行
		public bool DeleteLine ( int id )
		{
			try
			{
				// Ids are 1-based, as in ReadLine.
				if ( ready && id > 0 && id <= list.Count)				// 如果已经初始化并且查找行不为 0 且行数小于等于文件行数
				{
					list.RemoveAt( id - 1 );		// 删除该行
					changed = true;					// 修改文件标志
					return true;					// 修改成功返回 true
				}
				else
				{
					return false;					// 修改失败返回 false
				}
			}
			catch
			{
				return false;						// 修改失败返回 false
			}
		}

		// 添加新的一行数据到文件末尾
		public bool AddLine ( string str )		// 写一行内部到内部数组
		{
			try
			{
				if ( ready && str != null)				// 如果已经初始化并且添加内容不为空
				{
					list.Add( str );				// 添加新的行数据
					changed = true;					// 修改文件标志
					return true;					// 修改成功返回 true
				}
				else
				{
					return false;					// 修改失败返回 false
				}
			}
			catch
			{
				return false;						// 修改失败返回 false
			}
		}		// end modify


		// 插入到数据文件
		public bool InsertLine ( int id , string str )
		{
			try
			{
				if ( ready && str != null )
				{
					// Unlike the other line methods, InsertLine takes a 0-based position. An id
					// equal to Count appends at the end. For example, with 3 lines, id 3 adds a
					// fourth line and id 4 fails.
					if ( id >= 0 && id < list.Count )
					{
						list.Insert ( id , str );				// 插入数据
						changed = true;					// 更改文件标志
						return true;					// 修改成功返回 true
					}
					else
					{
						if ( id == list.Count )
						{
							list.Add( str );			// 在末尾添加字符
							changed = true;				// 更改文件标志
							return true;				// 修改成功返回 true
						}
						else
						{
							return false;				// 修改失败返回 false
						}
					}
				}
				else
				{
					return false;						// 修改失败返回 false
				}
			}
			catch
			{
				return false;							// 修改失败返回 false
			}
		}
		#endregion				// Methords end		
	}								// end of class
}									// end of namespace
