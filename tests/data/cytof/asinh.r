# Reads a table of events and writes the numbers transformed by asinh(x / 5).
args <- commandArgs(trailingOnly = TRUE)
d <- read.delim(args[1], stringsAsFactors = FALSE)
num <- sapply(d, is.numeric)
d[num] <- asinh(d[num] / 5)
write.table(d, args[2], sep = "\t", quote = FALSE, row.names = FALSE)
