-- Test preload that fails while it is required.
require "Game"
error("preload module failed on purpose")
