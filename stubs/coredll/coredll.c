/*
 * Stand-in for coredll, the Windows CE kernel, as libcoredll.so: the six calls the program makes.
 * This device has no hardware id (KernelIoControl answers false), GetSystemTime gives the current
 * UTC time, SystemTimeToFileTime converts it, and CreateProcess starts nothing and answers 0, so
 * there is never a process for WaitForSingleObject to wait on nor a handle for CloseHandle to close.
 */
#include <stdint.h>
#include <time.h>
#include <sys/time.h>

typedef struct {
	uint16_t wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds;
} SYSTEMTIME;

typedef struct {
	uint32_t dwLowDateTime, dwHighDateTime;
} FILETIME;

/* Seconds from 1601-01-01 (the FILETIME epoch) to 1970-01-01. */
#define EPOCH_DIFFERENCE 11644473600LL

int KernelIoControl(int code, void *in, int inSize, void *out, int outSize, int *returned)
{
	return 0;
}

void GetSystemTime(SYSTEMTIME *st)
{
	struct timeval tv;
	struct tm tm;
	gettimeofday(&tv, 0);
	gmtime_r(&tv.tv_sec, &tm);
	st->wYear = tm.tm_year + 1900;
	st->wMonth = tm.tm_mon + 1;
	st->wDayOfWeek = tm.tm_wday;
	st->wDay = tm.tm_mday;
	st->wHour = tm.tm_hour;
	st->wMinute = tm.tm_min;
	st->wSecond = tm.tm_sec;
	st->wMilliseconds = tv.tv_usec / 1000;
}

int SystemTimeToFileTime(const SYSTEMTIME *st, FILETIME *ft)
{
	struct tm tm = {0};
	tm.tm_year = st->wYear - 1900;
	tm.tm_mon = st->wMonth - 1;
	tm.tm_mday = st->wDay;
	tm.tm_hour = st->wHour;
	tm.tm_min = st->wMinute;
	tm.tm_sec = st->wSecond;
	int64_t t = ((int64_t)timegm(&tm) + EPOCH_DIFFERENCE) * 10000000LL + st->wMilliseconds * 10000LL;
	ft->dwLowDateTime = (uint32_t)t;
	ft->dwHighDateTime = (uint32_t)(t >> 32);
	return 1;
}

int CreateProcess(const void *image, const void *cmdLine, void *pa, void *ta, int inherit, int flags,
	void *env, void *dir, void *startup, void *info)
{
	return 0;
}

int WaitForSingleObject(void *handle, int milliseconds)
{
	return 0;
}

int CloseHandle(void *handle)
{
	return 1;
}
