using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Logging;

namespace Meldanix.Services.Streaming {
	/// <summary>
	/// Hands out string handles for uploads. A handle is served by a FileHandler in the temp file
	/// table when one exists, otherwise by a write-mode stream from StreamService's pool. Handlers
	/// not touched for over five minutes are disposed by a timer.
	/// </summary>
	public static class StreamHandler {

		#region Meldanix.Services calls

		/// <summary>
		/// Request for an address to stream to
		/// </summary>
		/// <param name="originalFilePath">Original file path, usually for extension information</param>
		/// <returns>The file path the stream is to be streamed to.</returns>
		public static string CreateStreamToServer(string originalFilePath) {
			return CreateStreamToServer(originalFilePath, String.Empty);
		}
		
		/// <summary>
		/// Request for an address to stream to
		/// </summary>
		/// <param name="originalFilePath">Original file path, usually for extension information</param>
		/// <param name="groupHandle">The group handle this handle belongs to</param>
		/// <returns>The file path the stream is to be streamed to.</returns>
		public static string CreateStreamToServer(string originalFilePath, string groupHandle) {
			TraceLogWriter.Write("CreateStreamToServer for " + originalFilePath);
			if ( originalFilePath == null ) {
				originalFilePath = String.Empty;
			}
			// The handler creates its temp file on construction, so every handle issued here owns
			// a file on disk until it is disposed or handed off by GetStreamToServerPageData.
			FileHandler handler = new FileHandler();
			handler.OriginalFilePath = originalFilePath;
			// Setting the group registers this handler's timestamp under the group, so a KeepAlive
			// on any member keeps the whole group alive.
			handler.GroupID = groupHandle;
			lock ( _tempFileTable ) {
				_tempFileTable.Add(handler.Handle, handler);
			}
			TraceLogWriter.Write("CreateStreamToServer for " + originalFilePath + " returning handle: " + handler.Handle);
			return handler.Handle;
		}

		/// <summary>
		/// Request for an address to stream to (depricated, use the non-session overload.)
		/// </summary>
		/// <returns>The file path the stream is to be streamed to.</returns>
		[Obsolete("Use the non-session overload of this method.")]
		public static string CreateStreamToServer(Session session, string originalFilePath) {
			return CreateStreamToServer(originalFilePath, String.Empty);
		}

		/// <summary>
		/// Request for an address to stream to (depricated, use the non-session overload.)
		/// </summary>
		/// <returns>The file path the stream is to be streamed to.</returns>
		[Obsolete("Use the non-session overload of this method.")]
		public static string CreateStreamToServer(Session session, string originalFilePath, string groupHandle) {
			return CreateStreamToServer(originalFilePath, groupHandle);
		}

		/// <summary>
		/// Streams the specified bytes to the server, using the specified handle.
		/// The bytes should be written FIFO.
		/// </summary>
		/// <param name="handle">The handle.</param>
		/// <param name="bytes">The bytes.</param>
		public static void StreamToServer(string handle, byte[] bytes) {
			// A null bytes array throws here, before any lookup.
			TraceLogWriter.Write("StreamToServer " + bytes.Length.ToString() + " bytes for " + handle);
			var fileWriter = getWriteable(handle);
			fileWriter.Write(bytes);
		}

		/// <summary>
		/// Streams the specified bytes to the server, using the specified handle.
		/// The bytes should be written FIFO.
		/// </summary>
		/// <param name="handle">The handle.</param>
		/// <param name="bytes">The bytes.</param>
		public static void StreamToServer(string handle, byte[] bytes, int count ) {
			TraceLogWriter.Write("StreamToServer " + count.ToString() + " bytes for " + handle);
			var fileWriter = getWriteable(handle);
			fileWriter.Write(bytes, count);
		}

		/// <summary>
		/// Removes the handle from the table, so it cannot be written to, checksummed or kept alive
		/// afterwards. The returned PageData owns the temp file, which is deleted when its stream
		/// closes.
		/// </summary>
		public static PageData GetStreamToServerPageData(string handle) {
			FileHandler fileHandler = getFileHandler(handle, true);
			TraceLogWriter.Write("GetStreamToServerPageData: " + handle);
			return fileHandler.GetPageData();
		}

		/// <summary>
		/// Calculates the checksum.
		/// </summary>
		/// <param name="handle">The handle.</param>
		/// <returns>The hex formatted checksum</returns>
		public static string GetChecksum(string handle) {
			string hash;
			TraceLogWriter.Write("Getting Stream from handler with ID of: " + handle);

			FileHandler fileHandler;
			// The lock is held while the whole file is hashed, so large files block every other
			// handle operation until the hash completes.
			lock (_tempFileTable) {
				if (_tempFileTable.TryGetValue(handle, out fileHandler)) {
					hash = fileHandler.ComputeChecksum();
				}
				else {
					Stream stream;
					if (!StreamService.TryGetStreamFromPool(handle, StreamService.StreamingMode.Write, out stream)) {
						throw new ArgumentException(String.Format("Could not find stream for handle: {0}.", handle));
					}

					// The hash reads from the current position to the end, so the stream is
					// rewound first and then restored so later writes append where they left off.
					var currentPosition = stream.Position;
					stream.Seek(0, SeekOrigin.Begin);

					var checksumProvider = new SHA256Cng();
					var fileHash = BitConverter.ToString(checksumProvider.ComputeHash(stream)).Replace("-", "");
					
				    stream.Seek(currentPosition, SeekOrigin.Begin);

				    hash = fileHash;
				}
			}


			return hash;
		}

		/// <summary>
		/// Unknown handles are ignored, so calling this twice is harmless.
		/// </summary>
		public static void RemoveAndDispose(string handle) {
			lock ( _tempFileTable ) {
				FileHandler fileHandler;
				if ( _tempFileTable.TryGetValue(handle, out fileHandler) ) {
					fileHandler.Dispose();
					_tempFileTable.Remove(handle);
				}
			}
			TraceLogWriter.Write("RemoveAndDispose: " + handle);
		}

		/// <summary>
		/// Falls back to the StreamService pool for handles not created here. An unknown handle
		/// throws ArgumentException.
		/// </summary>
		private static IWriteable getWriteable(string handle) {
			lock ( _tempFileTable ) {
				FileHandler fileHandler;
				if ( !_tempFileTable.TryGetValue(handle, out fileHandler) ) {
					Stream stream;
					if (!StreamService.TryGetStreamFromPool(handle, StreamService.StreamingMode.Write, out stream)) {
						throw new ArgumentException(String.Format("Could not find stream for handle: {0}.", handle));
					}

					return new WriteWrapper(stream);
				}

				return fileHandler;
			}
		}

		private static FileHandler getFileHandler(string handle, bool removeFromTempFileTable) {
			FileHandler fileHandler = null;
			lock ( _tempFileTable ) {
				if ( !_tempFileTable.TryGetValue(handle, out fileHandler) ) {
					throw new ArgumentException(String.Format("Could not find stream for handle: {0}.", handle));
				}
				if ( removeFromTempFileTable ) {
					_tempFileTable.Remove(handle);
				}
			}
			return fileHandler;
		}

		/// <summary>
		/// Throws ArgumentException for handles that are not in the table, including pooled-stream
		/// handles.
		/// </summary>
		public static void KeepAlive(string handle) {
			var fileHandler = getFileHandler(handle, false);
			fileHandler.TimeSinceLastAccess = DateTime.Now;
		}

		/// <summary>
		/// Stops at the first unknown handle, so handles after it in the list are not refreshed.
		/// </summary>
		public static void KeepAlive(List<string> handles) {
			foreach ( var handle in handles ) {
				KeepAlive(handle);
			}
		}

		/// <summary>
		/// Timer callback. TimeSpan.Minutes is only the minutes component, not the total, so an
		/// idle time of 1 hour 2 minutes reads as 2 and is not removed. Removals are collected
		/// first because a Dictionary cannot be modified while it is being enumerated.
		/// </summary>
		private static void keepAliveCheck(object args) {
			List<string> removeHandles = new List<string>();
			DateTime now = DateTime.Now;

			lock ( _tempFileTable ) {
				foreach ( var kvp in _tempFileTable ) {
					var handler = kvp.Value;
					var timeSince = now.Subtract(handler.TimeSinceLastAccess);
					if ( timeSince.Minutes > 5 ) {
						handler.Dispose();
						removeHandles.Add(kvp.Key);
					}
				}
				foreach ( var handle in removeHandles ) {
					_tempFileTable.Remove(handle);
				}
			}
		}

		#endregion // Meldanix.Services calls

		#region Nested Classes

		private sealed class FileHandler : IWriteable, IDisposable {

			public enum Mode {
				Unitialized,
				Write,
				Read,
				Closed
			}

			public FileHandler() {
				Handle = Guid.NewGuid().ToString();
				// A FileHandler always has a backing file, so construction fails with an IO
				// exception if the temp file cannot be created.
				_tempFilePath = TempFileStorage.GetFullTempFileName(null);
				_writeStream = new FileStream(_tempFilePath, FileMode.Create, FileAccess.ReadWrite);
			}

			/// <summary>
			/// The finalizer only sets the disposed flag. File cleanup and group removal happen
			/// only on an explicit Dispose.
			/// </summary>
			~FileHandler() {
				Dispose(false);
			}

			public void Dispose() {
				Dispose(true);
				GC.SuppressFinalize(this);
			}

			private void Dispose(bool isDisposing) {
				if ( !_isDisposed ) {
					if ( isDisposing ) {
						// Delete errors are swallowed so the group entry is still removed. After
						// GetPageData the path is null and the file is left for the DeleteOnClose
						// stream to remove.
						if ( !String.IsNullOrEmpty(_tempFilePath) ) {
							try {
								CloseWriteStream();
								File.Delete(_tempFilePath);
							}
							catch {
							}
						}
						// Removing the group entry ends group keep-alive for every member. Their
						// TimeSinceLastAccess getter then finds no entry, clears their GroupID and
						// falls back to their own timestamps.
						if ( !String.IsNullOrEmpty(GroupID) ) {
							lock ( _groupTimeStamp ) {
								_groupTimeStamp.Remove(GroupID);
							}
						}
					}
					_isDisposed = true;
				}
			}
			public string OriginalFilePath {
				get;
				set;
			}

			public PageData GetPageData() {
				PageData pageData = null;
				try {
					CloseWriteStream();

					// The write stream must be closed before reopening the file. FileShare.Delete
					// with DeleteOnClose lets the file vanish when the PageData stream closes, and
					// clearing the path stops Dispose from deleting it as well.
					FileStream fileStream = new FileStream(_tempFilePath, FileMode.Open, FileAccess.Read, FileShare.Delete, 32768, FileOptions.DeleteOnClose);
					_tempFilePath = null;
					pageData = new PageData(fileStream, FilePathUtils.GetExtension(OriginalFilePath));
					pageData.GeneralProperties.BackingFile = OriginalFilePath;
				}
				catch {
					Dispose();
					throw;
				}
				return pageData;
			}

			public string GroupID {
				get {
					return _groupHandle;
				}
				set {
					_groupHandle = value;
					if ( !String.IsNullOrEmpty(value) ) {
						lock ( _groupTimeStamp ) {
							_groupTimeStamp[_groupHandle] = _timeStamp;
						}
					}
				}
			}

			private void updateAccessTime() {
				this.TimeSinceLastAccess = DateTime.Now;
			}

			public void Write(byte[] bytes) {
				this.Write(bytes, bytes.Length);
			}

			public void Write(byte[] bytes, int count) {
				// The write stream is null once GetPageData or Dispose has closed it, so writing
				// after hand-off throws.
				if ( _writeStream != null ) {
					_writeStream.Write(bytes, 0, count);
				}
				else {
					throw new InvalidOperationException("FileHandlerStream is not in a writable state.");
				}
				updateAccessTime();
			}

			public void CloseWriteStream() {
				if ( _writeStream != null ) {
					_writeStream.Close();
	            	_writeStream = null;
				}
			}

			/// <summary>
			/// Throws NullReferenceException once the write stream has been closed.
			/// </summary>
			internal string ComputeChecksum() {
				// cache the current position so that we can put it back
				var currentPosition = _writeStream.Position;

				// back to beginning since the Hash computer uses the passed stream and
				// expects it to be a beginning state.
				_writeStream.Seek(0, SeekOrigin.Begin);

				var checksum = new SHA256Cng();
				var checksumBytes = checksum.ComputeHash(_writeStream);
				var checksumString = BitConverter.ToString(checksumBytes).Replace("-","");

				_writeStream.Seek(currentPosition, SeekOrigin.Begin);

				return checksumString;
			}

			/// <summary>
			/// For grouped handlers this returns the group's shared timestamp, which is the latest
			/// access by any member, rather than this handler's own.
			/// </summary>
			public DateTime TimeSinceLastAccess {
				get {
					DateTime time = _timeStamp;
					if ( !String.IsNullOrEmpty(GroupID) ) {
						lock ( _groupTimeStamp ) {
							if ( !_groupTimeStamp.TryGetValue(GroupID, out time) ) {
								GroupID = String.Empty;
							}
						}
					}
					return time;
				}
				set {
					_timeStamp = value;
					if ( !String.IsNullOrEmpty(GroupID) ) {
						lock ( _groupTimeStamp ) {
							_groupTimeStamp[GroupID] = _timeStamp;
						}
					}
				}
			}

			public string Handle {
				get;
				private set;
			}

			private string _tempFilePath;
			private Stream _writeStream;

			private bool _isDisposed;
			private string _groupHandle = String.Empty;
			private DateTime _timeStamp = DateTime.Now;
		}

		#endregion // Nested Classes

		#region Private Attributes

		private static Dictionary<string, FileHandler> _tempFileTable = new Dictionary<string, FileHandler>();
		private static Dictionary<string, DateTime> _groupTimeStamp = new Dictionary<string, DateTime>();
		/// <summary>
		/// The first check runs immediately, then every 5 minutes (300000 ms). Together with the
		/// greater-than-5-minute test, an idle handler can survive up to about 10 minutes.
		/// </summary>
		private static Timer _keepAliveTimerCheck = new Timer(new TimerCallback(keepAliveCheck), null, 0, 5 * 60 * 1000);

		#endregion // Private Attributes
	}
}
