namespace WelviRen {
	//RX to indicate the communication direction from Embedded to app, TX from app to Embedded
	public enum EventLoggerCommDir { 
		/// <summary>
		/// Default value; a zero-initialized field reads as NONE, meaning no direction.
		/// </summary>
		NONE,
		TX, //app to Embedded
		RX	//Embedded to app
		
	}

}
