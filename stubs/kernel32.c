/* Stand-in for the two kernel32 calls GameTimer makes through DllImport("kernel32"), which Mono
   cannot find on Linux. Built into libkernel32.so beside the program; counts from the monotonic
   clock in nanoseconds. */
#include <time.h>

int QueryPerformanceFrequency(long long *frequency)
{
	*frequency = 1000000000LL;
	return 1;
}

int QueryPerformanceCounter(long long *count)
{
	struct timespec now;
	clock_gettime(CLOCK_MONOTONIC, &now);
	*count = now.tv_sec * 1000000000LL + now.tv_nsec;
	return 1;
}
